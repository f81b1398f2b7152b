// スタブ: Windows Media Player の COM 相互運用（WMPLib）の代わり。
// この環境には COM がないため、util.cs が呼ぶメンバーだけを持ち、音は System.Media.SoundPlayer で鳴らす。
// 音声デバイスがない環境では音を出さずに再生状態だけを保つ。
using System;
using System.Media;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public class WindowsMediaPlayerClass
    {
        private SoundPlayer soundPlayer = null;
        private bool loop = false;

        public WMPMedia currentMedia { get; set; }

        /// <summary>
        /// This stub only stores the volume and never applies it to the sound, unlike Windows Media
        /// Player, which uses it as the playback level.
        /// </summary>
        public int volume { get; set; }

        public WMPPlayState playState { get; private set; }

        public WMPSettings settings { get; private set; }

        public WMPControls controls { get; private set; }

        public WindowsMediaPlayerClass()
        {
            this.playState = WMPPlayState.wmppsUndefined;
            this.settings = new WMPSettings(this);
            this.controls = new WMPControls(this);
        }

        public WMPMedia newMedia(string url)
        {
            return new WMPMedia(url);
        }

        public void close()
        {
            this.stop();
            this.currentMedia = null;
        }

        internal void setLoop(bool value)
        {
            this.loop = value;
        }

        internal void play()
        {
            this.stop();
            // This stub stays at wmppsPlaying after a one-shot sound ends or fails to load,
            // whereas Windows Media Player leaves the playing state when playback ends.
            this.playState = WMPPlayState.wmppsPlaying;
            try
            {
                this.soundPlayer = new SoundPlayer(this.currentMedia.sourceURL);
                this.soundPlayer.Load();
                if (this.loop)
                {
                    this.soundPlayer.PlayLooping();
                }
                else
                {
                    this.soundPlayer.Play();
                }
            }
            catch (Exception)
            {
                // 音声デバイスがなければ黙って続ける
            }
        }

        internal void stop()
        {
            try
            {
                if (this.soundPlayer != null)
                {
                    this.soundPlayer.Stop();
                    this.soundPlayer.Dispose();
                }
            }
            catch (Exception)
            {
            }
            this.soundPlayer = null;
            this.playState = WMPPlayState.wmppsStopped;
        }
    }

    public class WMPMedia
    {
        public string sourceURL { get; private set; }

        public WMPMedia(string url)
        {
            this.sourceURL = url;
        }
    }

    public class WMPSettings
    {
        private readonly WindowsMediaPlayerClass player;

        internal WMPSettings(WindowsMediaPlayerClass player)
        {
            this.player = player;
        }

        public void setMode(string modeName, bool modeValue)
        {
            if (modeName == "loop")
            {
                this.player.setLoop(modeValue);
            }
        }
    }

    public class WMPControls
    {
        private readonly WindowsMediaPlayerClass player;

        internal WMPControls(WindowsMediaPlayerClass player)
        {
            this.player = player;
        }

        public void play()
        {
            this.player.play();
        }

        public void stop()
        {
            this.player.stop();
        }
    }
}
