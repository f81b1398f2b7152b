/*
 * Runs a tray-resident earthquake alert client. A TCP line protocol to a relay server feeds quake
 * reports into a native forecast routine, and a quake that qualifies pops up a window with a
 * countdown to the expected arrival, a chime and a map page. A background receiver thread reads
 * server lines and passes reports to the UI through volatile fields or BeginInvoke. The 100 ms
 * timer1 picks them up, runs setQuake, drives the countdown and stops the chime. A one-minute
 * timerForKeepalive probes the link with "99", reconnects when the probe fails and schedules daily
 * requests.
 */
namespace WindowsFormsApplication1
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Microsoft.Win32;
  using System.IO;
  using System.Net.NetworkInformation;
  using System.Net.Sockets;
  using System.Threading;
  using WMPLib;
  using System.Diagnostics;

  /// <summary>
  /// The form starts hidden and is shown only by disp. A user close hides it again unless
  /// blnAppExitModeFlg is set, so the instance lives for the whole process and Util.form1 keeps
  /// pointing at it.
  /// </summary>
  public class Form1 : Form
  {
    /// <summary>
    /// Loop condition of receive; it is cleared before each Abort, so the loop would also stop on
    /// its own after its next read returns.
    /// </summary>
    private volatile bool blnReciverThreadRunFlg;
    /// <summary>
    /// Background thread running receive; it is replaced on every connect attempt that gets a
    /// socket, and aborted on teardown.
    /// </summary>
    private Thread threadReciver;
    private TcpClient client;
    private NetworkStream stream;
    private StreamReader clientReader;
    private StreamWriter clientWriter;
    /// <summary>
    /// Holds only the most recent Util.getAdData thread; each requestSneAdDataFiles call starts a
    /// new one.
    /// </summary>
    private Thread threadAdDataGetter;

    /// <summary>
    /// Set by applicationExit before the form closes, so Form1_FormClosing lets the close through
    /// instead of hiding the window.
    /// </summary>
    public volatile bool blnAppExitModeFlg;
    /// <summary>
    /// True while the popup window is shown. timer1_Tick repaints the picture boxes only while it
    /// is set, and FormClosing clears it when it hides the window.
    /// </summary>
    private volatile bool blnFormShowingFlg;

    /// <summary>
    /// True from the start of the chime until timer1_Tick stops it at the end of the countdown; it
    /// guards that stop so it runs once per alert.
    /// </summary>
    private volatile bool blnSoundPlayingFlg;
    /// <summary>
    /// Raised after quakeReceived is written, so the tick that sees it true reads the finished
    /// report; a second report arriving before that tick replaces the first.
    /// </summary>
    private volatile bool blnQuakeOnFlg;
    private volatile Quake quakeReceived;

    /// <summary>
    /// Remaining whole seconds until the expected arrival, clamped at 0; drawn as the red countdown
    /// and tested to end the alert.
    /// </summary>
    private double dblQuakeStime;
    /// <summary>
    /// Origin time plus the forecast travel time stime. The timer recomputes the countdown from it
    /// every half second, so the count follows the clock rather than a tally of ticks.
    /// </summary>
    private DateTime dateQuakeArrivalTime;

    private TimeSpan timespanCalcTemp;

    /// <summary>
    /// Seconds the chime keeps going after the countdown reaches 0; loaded from
    /// Util.setting.chimeContinueSecond and lowered by one each second, but only once dblQuakeStime
    /// is 0.
    /// </summary>
    private int intChimeContinueCount;
    /// <summary>
    /// Counters in keepalive minutes (timerForKeepalive ticks every 60 s). Each job runs when its
    /// counter drops to 0 and is then set back to 24 * 60, that is once a day.
    /// </summary>
    private int intVersionCheckIntervalCount;
    private int intSneInformationCheckIntervalCount;
    private int intAdUrlCheckIntervalCount;
    private int intAdDataRefreshIntervalCount;

    /// <summary>
    /// timer1 has no Interval set, so it uses the Windows Forms default of 100 ms: tick counts 100
    /// ms steps, tick5 counts half-seconds (tick % 5) and tickDay counts days of 864000 ticks.
    /// </summary>
    private int tick;
    private int tick5;
    private int tickDay;

    /// <summary>
    /// 1 while the server link has passed the startup keepalive check, 0 otherwise; only
    /// connectToServer sets it to 1.
    /// </summary>
    public volatile int intConnectStatus = 0;
    /// <summary>
    /// Set to 1 just before a "99" probe. receive sets it back to 0 on a "99", "01" or "02" line,
    /// so a value still at 1 after the wait means no answer came.
    /// </summary>
    private volatile int intAliveFlg;
    /// <summary>
    /// Number of upcoming keepalive probes to skip; receive sets it to 1 when a quake line arrives,
    /// because that line has already shown the link works.
    /// </summary>
    private volatile int intKeepAliveSkipTimes;

    /// <summary>
    /// Makes a failed socket connect get logged only once per run of failures; a successful connect
    /// clears it.
    /// </summary>
    private volatile bool blnSocketErrLogWritedFlg;

    private System.ComponentModel.IContainer components = null;
    private PictureBox picCurrentTimeArea;
    private NotifyIcon notifyIcon1;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem noticeToolStripMenuItem;
    private ToolStripMenuItem dispToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem versionToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.Timer timer1;
    private WebBrowser webBrowser1;
    private PictureBox picBanner;
    private PictureBox picQuakeInfoArea;
    private ToolStripMenuItem historyToolStripMenuItem1;
    private ToolStripMenuItem historyToolStripMenuItem2;
    private ToolStripMenuItem historyToolStripMenuItem3;
    private ToolStripMenuItem autoLoginToolStripMenuItem;
    private System.Windows.Forms.Timer timerForKeepalive;
    private ToolStripMenuItem exportLogToolStripMenuItem;
    private PictureBox btnAlarmStop;
    private PictureBox picOccurTimeArea;
    private PictureBox picAlertSign;

    /// <summary>
    /// Serial sent in the "93" login line and written to log lines; read again from
    /// Util.getConnectSerialID on every connect.
    /// </summary>
    private String strMySerialID = "";

    /// <summary>
    /// Native forecast routine. From epicentre, depth, magnitude, site position and amplification
    /// it fills seis, ptime and stime by reference and returns 0 on success or a non-zero code that
    /// setQuake and receive log. calcForecast_x64 has the same signature and is used when
    /// IntPtr.Size is 8.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("eqFunction.dll", EntryPoint = "calcForecast")]
    private static extern int calcForecast(double eLat, double eLon, int eDep, double eMag, double cLat, double cLon, double cAmp, ref double seis, ref double ptime, ref double stime);
    // for x64
    [System.Runtime.InteropServices.DllImport("eqFunction_x64.dll", EntryPoint = "calcForecast_x64")]
    private static extern int calcForecast_x64(double eLat, double eLon, int eDep, double eMag, double cLat, double cLon, double cAmp, ref double seis, ref double ptime, ref double stime);

    /// <summary>
    /// Shared logger from Util; applicationExit disposes it.
    /// </summary>
    private Log log = Util.log;

    /// <summary>
    /// ID of the quake whose countdown or chime is active: "" when none, "traning" during a drill.
    /// The settings, version and history menu items do nothing while it is non-empty.
    /// </summary>
    public volatile string strPopupingQuakeID = "";
    /// <summary>
    /// ID of the last quake that passed every setQuake filter; receive treats a later "00" report
    /// with this ID as a repeat and only logs it.
    /// </summary>
    public volatile string strBeforeQuakeId = "";
    /// <summary>
    /// ID of the cancelled quake; while it equals strPopupingQuakeID the timer stops recomputing
    /// the countdown.
    /// </summary>
    public volatile string strCancelQuakeID = "";
    /// <summary>
    /// A single reused instance, filled by set() from the receiver's report or from a history
    /// entry; that is why history stores copies made with new Quake(...).
    /// </summary>
    private Quake quakeCurrent = new Quake();
    /// <summary>
    /// Oldest entry first, and at most three after setQuake trims it; persisted with
    /// Util.saveQuakes.
    /// </summary>
    private List<Quake> history = new List<Quake>();
    /// <summary>
    /// Read from the application config's appSettings, with built-in defaults; the port is parsed
    /// with Int32.Parse on every connect.
    /// </summary>
    private string server = System.Configuration.ConfigurationManager.AppSettings["server"] ?? "delivery.quake-relay.example";
    private string port = System.Configuration.ConfigurationManager.AppSettings["port"] ?? "80";

    // 表示位置を調整する
    // 時刻表示
    private Font objCurrentTimeViewFont = new Font("MS Gothic", 10F, FontStyle.Bold);
    private Brush objCurrentTimeViewBrush = new SolidBrush(Color.FromArgb(255, Color.White));
    /// <summary>
    /// These coordinates are relative to the picture box whose Paint handler draws with them, not
    /// to the form.
    /// </summary>
    private Point objCurrentTimeViewPoint = new Point(270, 30);
    // 震度速報の地震発生時刻
    private Font objEqOccurTimeViewFont = new Font("MS Gothic", 10F, FontStyle.Bold);
    private Brush objEqOccurTimeViewBrush = new SolidBrush(Color.FromArgb(255, Color.Black));
    private Point objEqOccurTimeViewPoint = new Point(80, 14);
    // 震度速報の都道府県名
    private Font objCityViewFont = new Font("MS UI Gothic", 8F, FontStyle.Bold);
    private Brush objCityViewBrush = new SolidBrush(Color.FromArgb(255, Color.White));
    private Point objCityViewPoint = new Point(180, 28);

    /// <summary>
    /// Loads state, connects if the mode allows, then arms the keepalive timer and leaves the form
    /// hidden in the tray. Util.form1 is set here, and the static SessionEnding handler reaches the
    /// form through it.
    /// </summary>
    public Form1()
    {
      this.InitializeComponent();

      // The handler is static; it reaches this form through Util.form1, which is assigned further
      // down in this constructor.
      SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);

      {
        this.blnAppExitModeFlg = false;
        this.blnFormShowingFlg = false;
        // Because this starts true, the first half-second tick, with the countdown and chime count
        // both at 0, calls Util.snChimeStop once, clears the flag and shows the ad form if already
        // connected.
        this.blnSoundPlayingFlg = true;

        // Kept off during the initial connect, whose waits pump messages with
        // Application.DoEvents; it is turned on again below with a 60 s interval.
        this.timerForKeepalive.Enabled = false;
        NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

        this.log.WriteLog("情報: SignalNow Express (" + Util.VERSION + ") [" + Mode.getMode(Util.MODE) + "] 起動");

        Util.form1 = this;

        Util.logClear();

        this.notifyIcon1.BalloonTipTitle = Util.TITLE;
        this.notifyIcon1.BalloonTipText = "初期処理中・・・";
        this.notifyIcon1.ShowBalloonTip(5000);

        // Same mode test as connectCheck: only modes at or below Mode.DEBUG talk to the server. In
        // any other mode intConnectStatus stays 0.
        if (Util.MODE <= Mode.DEBUG)
        {
          this.connectToServer();
        }

        // Minutes until the first run of each daily job, counted only on connected keepalive
        // ticks: the version check at the first tick, the notice request at the fifth, and the ad
        // URL and ad files after a day.
        this.intVersionCheckIntervalCount = 0;
        this.intSneInformationCheckIntervalCount = 5;
        this.intAdUrlCheckIntervalCount = 24 * 60;
        this.intAdDataRefreshIntervalCount = 24 * 60;

        this.timerForKeepalive.Interval = 60 * 1000;
        this.timerForKeepalive.Enabled = true;

        this.notifyIcon1.BalloonTipTitle = Util.TITLE;
        this.notifyIcon1.BalloonTipText = "初期処理完了。準備できました。";
        this.notifyIcon1.ShowBalloonTip(5000);

        this.Text = Util.TITLE;
        this.webBrowser1.WebBrowserShortcutsEnabled = false;

        // Restores the saved history before setHistory fills the tray submenu from it.
        this.history = Util.loadQuakes();
        this.setHistory();

        // Loads the map page centred on the home location before any quake arrives.
        this.mapReset();

        this.autoLoginToolStripMenuItem.Checked = Util.AUTO;

        this.Visible = false;

      }
    }

    /// <summary>
    /// This event is raised on a thread-pool thread. It only marks the link down; the next
    /// keepalive tick's connectCheck reconnects once the network is back.
    /// </summary>
    private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
      try
      {
        if (e.IsAvailable == true)
        {
          this.log.WriteLog("情報: ＯＳのネットワークが有効になりました");
        }
        else
        {
          this.log.WriteLog("情報: ＯＳのネットワークが無効になりました");
          this.setStatusIsDiscennected();
        }
      }
      catch (Exception ex)
      {
        this.log.WriteLog("NetworkChange_NetworkAvailabilityChanged: " + ex.ToString());
      }
    }

    /// <summary>
    /// Loads map.html from the working directory with the configured home coordinates as the clat
    /// and clan query parameters; it also puts the map back to its idle view.
    /// </summary>
    public void mapReset()
    {
      try
      {
        String strHtmlPath = @Path.GetFullPath("map.html") + "?clat=" + Util.setting.lat + "&clan=" + Util.setting.lon;
        this.webBrowser1.Navigate(strHtmlPath);
        if (Util.MODE == Mode.DEBUG)
        {
          this.log.WriteLog("[DEBUG]表示用URL: " + strHtmlPath);
        }
      }
      catch (Exception ex)
      {
        this.log.WriteLog("mapReset: " + ex.ToString());
      }
    }

    /// <summary>
    /// Keepalive probe called once a minute from connectCheck. While intKeepAliveSkipTimes is above
    /// 0 it decrements it and returns true without sending. It returns false when the OS reports no
    /// network, when an exception occurs, or when the probe gets no answer.
    /// </summary>
    private bool sendKeep()
    {
      try
      {

        if (NetworkInterface.GetIsNetworkAvailable() == false)
        {
          return false;
        }

        if (this.intKeepAliveSkipTimes > 0)
        {
          this.intKeepAliveSkipTimes--;
          if (this.intKeepAliveSkipTimes <= 0)
          {
            this.intKeepAliveSkipTimes = 0;
          }
          return true;
        }

        {
          // The wait always lasts the full 10 s (100 × 100 ms) with messages pumped; the startup
          // probe in connectToServer instead stops as soon as the flag clears.
          int i = 0;

          this.intAliveFlg = 1;
          this.send("99\n");

          for (i = 0; i < 10 * 10; i++)
          {
            Thread.Sleep(100);
            Application.DoEvents();
          }
        }

        // Still 1 means receive saw no "99", "01" or "02" line during the wait.
        if (this.intAliveFlg == 1)
        {
          return false;
        }
        else
        {
          return true;
        }

      }
      catch (Exception ex)
      {
        this.log.WriteLog("sendKeep: " + ex.ToString());
        return false;
      }

    }

    /// <summary>
    /// Called from timerForKeepalive_Tick. The two status tests are separate ifs, so a failed probe
    /// that drops intConnectStatus to 0 leads to reconnectToServer in the same call. Without
    /// network, only the status is changed.
    /// </summary>
    private void connectCheck()
    {
      try
      {
        if (Util.MODE <= Mode.DEBUG) // トライアル＜デバッグ
        {
          if (NetworkInterface.GetIsNetworkAvailable() == true)
          {
            if (this.intConnectStatus == 1)
            {
              if (this.sendKeep() == false)
              {
                this.setStatusIsDiscennected();
              }
            }

            if (this.intConnectStatus == 0)
            {
              this.reconnectToServer();
            }
          }
          else
          {
            if (this.intConnectStatus == 1)
            {
              this.setStatusIsDiscennected();
            }
          }
        }
      }
      catch (Exception ex)
      {
        this.log.WriteLog("connectCheck: " + ex.ToString());
      }

    }

    /// <summary>
    /// Refreshes the tray tooltip once a second from timer1_Tick and adds a note when a drill is
    /// scheduled. Trial mode changes only the text; other modes also switch the tray icon between
    /// the on and off resources according to intConnectStatus.
    /// </summary>
    private void setNotify()
    {
      try
      {
        if (Util.MODE == Mode.TRIAL)
        {
          this.notifyIcon1.Text = Util.TITLE + "\nv" + Util.VERSION + "\n" + "試用中";
          if (Util.setting.trainingCk)
          {
            this.notifyIcon1.Text += "\n" + "※訓練動作が予約されています";
          }
        }
        else
        {
          Icon objIcon = null;
          String StatusText;

          if (intConnectStatus == 1)
          {
            {
              StatusText = "地震監視中";
              objIcon = global::WindowsFormsApplication1.Properties.Resources.pyonta_on;
            }
          }
          else
          {
            {
              StatusText = "切断中";
              objIcon = global::WindowsFormsApplication1.Properties.Resources.pyonta_off;
            }
          }

          this.notifyIcon1.Text = Util.TITLE + "\nv" + Util.VERSION + "\n" + StatusText;
          if (Util.setting.trainingCk)
          {
            this.notifyIcon1.Text += "\n" + "※訓練動作が予約されています";
          }
          this.notifyIcon1.Icon = objIcon;
        }
      }
      catch (Exception ex)
      {
        this.log.WriteLog("setNotify: " + ex.ToString());
      }

    }

    /// <summary>
    /// Tears down the receiver thread, reader, writer, stream and client in that order, then
    /// connects again. The connect call is outside the try, so it runs even if teardown throws
    /// partway; teardown errors are logged only in DEBUG mode.
    /// </summary>
    public void reconnectToServer()
    {
      try
      {
        if (this.threadReciver != null)
        {
          this.blnReciverThreadRunFlg = false;
          this.threadReciver.Abort();
          this.threadReciver = null;
        }

        if (this.clientReader != null)
        {
          this.clientReader.Close();
          this.clientReader.Dispose();
          this.clientReader = null;
        }

        if (this.clientWriter != null)
        {
          this.clientWriter.Close();
          this.clientWriter.Dispose();
          this.clientWriter = null;
        }

        if (this.stream != null)
        {
          this.stream.Close();
          this.stream.Dispose();
          this.stream = null;
        }

        if (this.client != null)
        {
          this.client.Close();
          this.client = null;
        }

      }
      catch (Exception ex)
      {
        if (Util.MODE == Mode.DEBUG)
        {
          this.log.WriteLog("[DEBUG]reconnectToServer: " + ex.ToString());
        }
      }

      this.connectToServer();
    }

    /// <summary>
    /// Login sequence, run on the calling thread with messages pumped: open the socket, start
    /// receive, wait 1 s, send "93:serial:areaCode", wait 1 s, then send "99" and wait up to 10 s
    /// for receive to clear intAliveFlg. Returns true and sets intConnectStatus to 1 only when the
    /// probe is answered.
    /// </summary>
    public Boolean connectToServer()
    {
      try
      {
        {
          int i = 0;

          // Reset first, so every early return leaves the form marked as disconnected.
          this.intConnectStatus = 0;

          try
          {
            // The TcpClient constructor resolves the host and connects synchronously; a failure
            // lands in the catch and returns false.
            this.client = new TcpClient(this.server, Int32.Parse(this.port));
          }
          catch (Exception)
          {
            if (this.blnSocketErrLogWritedFlg == false)
            {
              this.log.WriteLog("情報: サーバーにソケット接続できませんでした。");
            }
            this.blnSocketErrLogWritedFlg = true;
            this.client = null;
            return false;
          }

          if (this.client.Connected == false)
          {
            if (this.blnSocketErrLogWritedFlg == false)
            {
              this.log.WriteLog("情報: サーバーにソケット接続できませんでした。");
            }
            this.blnSocketErrLogWritedFlg = true;
            this.client.Close();
            this.client = null;
            return false;
          }

          this.blnSocketErrLogWritedFlg = false;

          this.strMySerialID = Util.getConnectSerialID();
          this.stream = this.client.GetStream();
          // Lines are read with the system default code page and written as UTF-8; AutoFlush
          // pushes each WriteLine to the socket at once.
          this.clientReader = new StreamReader(this.stream, System.Text.Encoding.Default);
          this.clientWriter = new StreamWriter(this.stream, System.Text.Encoding.UTF8);
          this.clientWriter.AutoFlush = true;

          this.log.WriteLog("情報: サーバーへ接続開始しました。（Server=" + this.client.Client.RemoteEndPoint.ToString() + "）");

          // The receiver is already running before the login line goes out, so it is reading when
          // the server answers.
          this.blnReciverThreadRunFlg = true;
          this.threadReciver = new Thread(new ThreadStart(this.receive));
          this.threadReciver.Start();

          for (i = 0; i < 10; i++)
          {
            Thread.Sleep(100);
            Application.DoEvents();
          }

          this.send("93:" + this.strMySerialID + ":" + Util.setting.areaCode + "\n");

          for (i = 0; i < 10; i++)
          {
            Thread.Sleep(100);
            Application.DoEvents();
          }

          this.intAliveFlg = 1;
          this.send("99\n");

          for (i = 0; i < 10 * 10; i++)
          {
            Thread.Sleep(100);
            Application.DoEvents();
            if (this.intAliveFlg == 0)
            {
              break;
            }
          }

          // No answer: stop the receiver and close the client. intConnectStatus stays 0, so the
          // next keepalive tick tries again.
          if (this.intAliveFlg == 1)
          {
            this.log.WriteLog("情報: サーバーから応答がありませんでした。（CODE=" + this.strMySerialID + "," + Util.setting.areaCode + "）");
            this.blnReciverThreadRunFlg = false;
            this.threadReciver.Abort();
            this.threadReciver = null;
            this.client.Close();
            this.client = null;
            return false;
          }

          this.intConnectStatus = 1;
          this.log.WriteLog("情報: サーバーとの通信を開始しました。（CODE=" + this.strMySerialID + "," + Util.setting.areaCode + "）");

          // When the ad form's show count is 0 or less, ask for the ad URL, give receive 1 s to
          // store it through setSneAdDataUrl, then show the ad form.
          if (Util.AdvertisementShowCount <= 0)
          {
            this.requestSneAdDataUrl();
            for (i = 0; i < 10; i++)
            {
              Thread.Sleep(100);
              Application.DoEvents();
            }
            Util.showAdForm(true);
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        this.log.WriteLog("connectToServer: " + ex.ToString());
      }

      return false;
    }

    /// <summary>
    /// Writes one line to the server. With no connection the stream is null, and the exception is
    /// caught and logged only in DEBUG mode, so callers get no failure signal.
    /// </summary>
    private void send(String message)
    {
      try
      {
        if (this.stream.CanWrite == true)
        {
          this.clientWriter.WriteLine(message);
          if (Util.MODE == Mode.DEBUG)
          {
            this.log.WriteLog("[DEBUG]send: " + message);
          }
        }
      }
      catch (Exception ex)
      {
        if (Util.MODE == Mode.DEBUG)
        {
          this.log.WriteLog("[DEBUG]send: " + ex.ToString());
        }
      }

    }

    /// <summary>
    /// Body of threadReciver. Each pass sleeps 100 ms, then blocks in ReadLine until a full line
    /// arrives; lines that are null or shorter than two characters are ignored, and the rest are
    /// dispatched on their first two characters. Any exception, including the one raised by
    /// Thread.Abort, ends the loop and is logged only in DEBUG mode.
    /// </summary>
    private void receive()
    {
      try
      {
        int intTemp = 0;

        while (this.blnReciverThreadRunFlg == true)
        {
          Thread.Sleep(100);

          if (this.stream.CanRead == true)
          {
            String strReadLine = this.clientReader.ReadLine();

            if ((strReadLine != null) && (strReadLine.Length >= 2))
            {
              if (Util.MODE == Mode.DEBUG)
              {
                this.log.WriteLog("[DEBUG]Receive: " + strReadLine);
              }

              // Reply to a keepalive probe: marks the link alive for sendKeep and connectToServer.
              if (strReadLine.Substring(0, 2) == "99")
              {
                this.intAliveFlg = 0;
              }
              else if (strReadLine.Substring(0, 2) == "81")
              {
                // "81:" and "82:" payloads are handled right here on the receiver thread, not
                // marshalled to the UI thread.
                if ((strReadLine.Length >= 3) && (strReadLine.Substring(2, 1) == ":"))
                {
                  this.viewSneInformation(strReadLine.Substring(3));
                }
              }
              else if (strReadLine.Substring(0, 2) == "82")
              {
                if ((strReadLine.Length >= 3) && (strReadLine.Substring(2, 1) == ":"))
                {
                  this.setSneAdDataUrl(strReadLine.Substring(3));
                }
              }
              else if (((strReadLine.Substring(0, 2) == "01") || (strReadLine.Substring(0, 2) == "02")))
              {
                // A quake line also shows the link is alive, and makes the next keepalive tick
                // skip its probe.
                this.intAliveFlg = 0;
                this.intKeepAliveSkipTimes = 1; // データを受信したらキープアライブ送信をスキップ（電話の代わり）
                this.log.WriteLog("データ受信: " + strReadLine);
                // Util.parseData returning null drops the line; it has already been logged just
                // above.
                Quake objQuake = Util.parseData(strReadLine);
                if (objQuake != null)
                {
                  {
                    // A "00" report with a new ID is handed to the UI timer, which copies it into
                    // quakeCurrent. The same ID is only recomputed for the log. A "10" report is
                    // acted on only for the ID currently counting down, on the UI thread.
                    if (objQuake.nn == "00" && this.strBeforeQuakeId != objQuake.ID)
                    {
                      this.quakeReceived = objQuake;
                      this.blnQuakeOnFlg = true;
                    }
                    else if (objQuake.nn == "00" && this.strBeforeQuakeId == objQuake.ID)
                    {
                      try
                      {
                        // IntPtr.Size is 8 in a 64-bit process, which selects the x64 DLL.
                        if (IntPtr.Size == 8)
                        {
                          intTemp = calcForecast_x64(objQuake.eLat, objQuake.eLon, objQuake.depth, objQuake.magnitude, objQuake.cLat, objQuake.cLon, objQuake.amp, ref objQuake.seis, ref objQuake.ptime, ref objQuake.stime);
                        }
                        else
                        {
                          intTemp = calcForecast(objQuake.eLat, objQuake.eLon, objQuake.depth, objQuake.magnitude, objQuake.cLat, objQuake.cLon, objQuake.amp, ref objQuake.seis, ref objQuake.ptime, ref objQuake.stime);
                        }

                        {
                          // Return code 0 is success and 1 to 4 each have their own log text, with
                          // code 1 split by depth at 150 km; any other value is logged with its
                          // number. setQuake logs the same codes the same way.
                          if (intTemp == 0)
                          {
                            {
                              this.log.WriteLog("地震情報: 計算結果=正常," + objQuake.ToStringJapanese());
                            }
                          }
                          else if (intTemp == 1)
                          {
                            {
                              if (objQuake.depth >= 150)
                              {
                                this.log.WriteLog("地震情報: 計算結果=震源データが計算範囲外（震源の深さが150km以上）," + objQuake.ToStringJapanese());
                              }
                              else
                              {
                                this.log.WriteLog("地震情報: 計算結果=震源データが計算範囲外," + objQuake.ToStringJapanese());
                              }
                            }
                          }
                          else if (intTemp == 2)
                          {
                            {
                              this.log.WriteLog("地震情報: 計算結果=震央距離異常," + objQuake.ToStringJapanese());
                            }
                          }
                          else if (intTemp == 3)
                          {
                            {
                              this.log.WriteLog("地震情報: 計算結果=断層最短距離異常," + objQuake.ToStringJapanese());
                            }
                          }
                          else if (intTemp == 4)
                          {
                            {
                              this.log.WriteLog("地震情報: 計算結果=基盤基準(S波速度 600m/s)における最大速度異常," + objQuake.ToStringJapanese());
                            }
                          }
                          else
                          {
                            {
                              this.log.WriteLog("地震情報: 計算結果=（不明 CODE=" + intTemp.ToString() + "）," + objQuake.ToStringJapanese());
                            }
                          }
                        }

                      }
                      catch (Exception ex)
                      {
                        this.log.WriteLog("receive: " + ex.ToString());
                      }

                      this.log.WriteLog("地震表示: 同一地震なので表示しませんでした（ 地震ID=" + objQuake.ID + "(" + objQuake.No + ")" + " ）");
                    }
                    else if (objQuake.nn == "10" && this.strPopupingQuakeID == objQuake.ID)
                    {
                      this.log.WriteLog("地震表示: キャンセル報を受信したのでカウントを中断しました（ 地震ID=" + objQuake.ID + "(" + objQuake.No + ")" + " ）");
                      // cancelQuake touches controls and the browser, so it is queued onto the UI
                      // thread with BeginInvoke.
                      this.BeginInvoke(new Action<String>(this.cancelQuake), objQuake.ID);
                    }
                  }
                }
              }

            }

          }

        }

      }
      catch (Exception ex)
      {
        if (Util.MODE == Mode.DEBUG)
        {
          this.log.WriteLog("[DEBUG]receive: " + ex.ToString());
        }
      }

    }

    /// <summary>
    /// Fills the three tray history items, newest first. history is oldest first, so with two
    /// entries item 1 shows history[1] and item 2 shows history[0]. Empty slots show "--", which
    /// the click handlers test.
    /// </summary>
    private void setHistory()
    {
      try
      {
        if (this.history.Count == 0)
        {
          this.historyToolStripMenuItem1.Text = "--";
          this.historyToolStripMenuItem2.Text = "--";
          this.historyToolStripMenuItem3.Text = "--";
        }

        if (this.history.Count == 1)
        {
          this.historyToolStripMenuItem1.Text = this.history[0].eDate + "";
          this.historyToolStripMenuItem2.Text = "--";
          this.historyToolStripMenuItem3.Text = "--";
        }
        else if (this.history.Count == 2)
        {
          this.historyToolStripMenuItem1.Text = this.history[1].eDate + "";
          this.historyToolStripMenuItem2.Text = this.history[0].eDate + "";
          this.historyToolStripMenuItem3.Text = "--";
        }
        else if (this.history.Count >= 3)
        {
          this.historyToolStripMenuItem1.Text = this.history[2].eDate + "";
          this.historyToolStripMenuItem2.Text = this.history[1].eDate + "";
          this.historyToolStripMenuItem3.Text = this.history[0].eDate + "";
        }

      }
      catch (Exception ex)
      {
        this.log.WriteLog("setHistory: " + ex.ToString());
      }

    }

    /// <summary>
    /// Runs on the UI thread after quakeCurrent has been filled. It computes the forecast, then
    /// drops the report with a log line if the routine fails, the predicted intensity is 0 or less,
    /// the accuracy counts are too low, or none of magnitude, intensity and alert qualifies. A
    /// report that passes starts the countdown, chime, history entry and map animation.
    /// </summary>
    private void setQuake()
    {
      try
      {
        int intTemp = 0;

        if (IntPtr.Size == 8)
        {
          intTemp = calcForecast_x64(this.quakeCurrent.eLat, this.quakeCurrent.eLon, this.quakeCurrent.depth, this.quakeCurrent.magnitude, this.quakeCurrent.cLat, this.quakeCurrent.cLon, this.quakeCurrent.amp, ref this.quakeCurrent.seis, ref this.quakeCurrent.ptime, ref this.quakeCurrent.stime);
        }
        else
        {
          intTemp = calcForecast(this.quakeCurrent.eLat, this.quakeCurrent.eLon, this.quakeCurrent.depth, this.quakeCurrent.magnitude, this.quakeCurrent.cLat, this.quakeCurrent.cLon, this.quakeCurrent.amp, ref this.quakeCurrent.seis, ref this.quakeCurrent.ptime, ref this.quakeCurrent.stime);
        }

        {
          if (intTemp == 0)
          {
            {
              this.log.WriteLog("地震情報: 計算結果=正常," + this.quakeCurrent.ToStringJapanese());
            }
          }
          else if (intTemp == 1)
          {
            {
              if (this.quakeCurrent.depth >= 150)
              {
                this.log.WriteLog("地震情報: 計算結果=震源データが計算範囲外（震源の深さが150km以上）," + this.quakeCurrent.ToStringJapanese());
              }
              else
              {
                this.log.WriteLog("地震情報: 計算結果=震源データが計算範囲外," + this.quakeCurrent.ToStringJapanese());
              }
            }
          }
          else if (intTemp == 2)
          {
            {
              this.log.WriteLog("地震情報: 計算結果=震央距離異常," + this.quakeCurrent.ToStringJapanese());
            }
          }
          else if (intTemp == 3)
          {
            {
              this.log.WriteLog("地震情報: 計算結果=断層最短距離異常," + this.quakeCurrent.ToStringJapanese());
            }
          }
          else if (intTemp == 4)
          {
            {
              this.log.WriteLog("地震情報: 計算結果=基盤基準(S波速度 600m/s)における最大速度異常," + this.quakeCurrent.ToStringJapanese());
            }
          }
          else
          {
            {
              this.log.WriteLog("地震情報: 計算結果=（不明 CODE=" + intTemp.ToString() + "）," + this.quakeCurrent.ToStringJapanese());
            }
          }
        }

        // Any non-zero code stops here after logging: quakeCurrent keeps its values, but nothing
        // is shown and strBeforeQuakeId is not updated.
        if (intTemp != 0)
        {
          return;
        }

        if (this.quakeCurrent.seis <= 0)
        {
          this.log.WriteLog("地震表示: 予測計算による計測震度が0.0なので表示しませんでした");
          return;
        }

        // Accuracy level 1 needs both eRKn1 and eRKn2 at 1 or more; any other setting needs both
        // at 2 or more.
        if (Util.setting.usedDataAccuracyLevel == 1)
        {
          if (this.quakeCurrent.eRKn1 < 1 || this.quakeCurrent.eRKn2 < 1)
          {
            this.log.WriteLog("地震表示: 設定された条件（データの確からしさ＝テリトリー法１点 以上）を満たしていないので表示しませんでした");
            return;
          }
        }
        else
        {
          if (this.quakeCurrent.eRKn1 < 2 || this.quakeCurrent.eRKn2 < 2)
          {
            this.log.WriteLog("地震表示: 設定された条件（データの確からしさ＝テリトリー法２点 以上）を満たしていないので表示しませんでした");
            return;
          }
        }

        // The quake is shown if its magnitude or its intensity meets the setting, or if the report
        // is flagged as an alert, whatever the other two values are.
        if (Util.popupcheckMagnitude(this.quakeCurrent.magnitude, Util.setting.magnitude) == false && Util.popupcheckIntensity(this.quakeCurrent.seis, Util.setting.intensity) == false && this.quakeCurrent.alert == false)
        {
          this.log.WriteLog("地震表示: 設定された条件（マグニチュード " + Util.setting.magnitude + " 以上 OR 震度 " + Util.getScale(Util.setting.intensity) + " 以上）を満たしていないので表示しませんでした");
          return;
        }

        // Example: origin 10:00:00 with stime 25.4 gives arrival 10:00:25.4; at 10:00:08 the diff
        // is 17.4 s and dblQuakeStime becomes 17. A late report gives a negative diff, which is
        // clamped to 0.
        dateQuakeArrivalTime = this.quakeCurrent.eDate.AddSeconds(this.quakeCurrent.stime);
        this.quakeCurrent.diff = dateQuakeArrivalTime - DateTime.Now;
        // Set only after all filters have passed, so a report that was filtered out leaves the ID
        // open, and a later "00" report with the same ID is evaluated again as new.
        this.strBeforeQuakeId = this.quakeCurrent.ID;

        this.strPopupingQuakeID = this.quakeCurrent.ID;
        this.dblQuakeStime = Math.Round(this.quakeCurrent.diff.TotalSeconds, 0);
        if (this.dblQuakeStime < 0)
        {
          this.dblQuakeStime = 0;
        }
        // The chime runs for the countdown plus this many seconds; timer1_Tick does the counting.
        this.intChimeContinueCount = Util.setting.chimeContinueSecond;

        // A copy, because quakeCurrent is overwritten by the next report or history click. The
        // list is then trimmed to three entries by dropping the oldest.
        this.history.Add(new Quake(this.quakeCurrent));
        if (this.quakeCurrent.alert)
        {
          this.log.WriteLog("地震表示: ポップアップ表示しました（警報状態） 猶予秒数=" + this.quakeCurrent.diff);
        }
        else
        {
          this.log.WriteLog("地震表示: ポップアップ表示しました（予報状態） 猶予秒数=" + this.quakeCurrent.diff);
        }

        while (this.history.Count() > 3)
        {
          this.history.RemoveAt(0);
        }

        this.setHistory();
        Util.saveQuakes(this.history);

        // A chime that is already playing is left running rather than restarted.
        if (Util.isChimePlaying() == false)
        {
          Util.snChimeStart(Util.setting.volumeLevel, true);
        }
        this.blnSoundPlayingFlg = true;

        if (Util.setting.sendTabKeycode)
        {
          System.Windows.Forms.SendKeys.SendWait("{TAB}");
        }

        // tick is the whole seconds already elapsed: with stime 25.4 and 17 s left it is 25 - 17 =
        // 8, so the map animation starts part-way through.
        String strHtmlPath = @Path.GetFullPath("map.html") + "?cmd=quake&stime=" + this.quakeCurrent.stime + "&tick=" + ((int)this.quakeCurrent.stime - this.dblQuakeStime) + "&elat=" + this.quakeCurrent.eLat + "&elan=" + this.quakeCurrent.eLon + "&clat=" + this.quakeCurrent.cLat + "&clan=" + this.quakeCurrent.cLon;
        this.webBrowser1.Navigate(strHtmlPath);
        if (Util.MODE == Mode.DEBUG)
        {
          this.log.WriteLog("[DEBUG]表示用URL: " + strHtmlPath);
        }

        this.disp();

      }
      catch (Exception ex)
      {
        this.log.WriteLog("setQuake: " + ex.ToString());
      }

    }

    /// <summary>
    /// Queued onto the UI thread by receive for a "10" report that matches the active ID. Setting
    /// strCancelQuakeID stops the timer from recomputing the countdown; zeroing the countdown and
    /// chime count lets the next half-second tick stop the chime and clear strPopupingQuakeID.
    /// </summary>
    private void cancelQuake(String strTgtQuakeID)
    {
      try
      {
        this.strCancelQuakeID = strTgtQuakeID;
        this.dblQuakeStime = 0;
        this.intChimeContinueCount = 0;
        this.quakeCurrent.ID = "";

        // Redraws the latest history entry with tick equal to its full stime. If history is empty
        // the index is -1, the lookup throws and the catch logs it before any balloon is shown.
        Quake objTgtQuake = this.history[this.history.Count - 1];

        String strHtmlPath = @Path.GetFullPath("map.html") + "?cmd=quake&stime=" + objTgtQuake.stime + "&tick=" + ((int)(objTgtQuake.stime)) + "&elat=" + objTgtQuake.eLat + "&elan=" + objTgtQuake.eLon + "&clat=" + objTgtQuake.cLat + "&clan=" + objTgtQuake.cLon;
        this.webBrowser1.Navigate(strHtmlPath);
        if (Util.MODE == Mode.DEBUG)
        {
          this.log.WriteLog("[DEBUG]表示用URL: " + strHtmlPath);
        }

        this.notifyIcon1.BalloonTipTitle = Util.TITLE;
        this.notifyIcon1.BalloonTipText = "キャンセル報を受信したのでカウントを中断しました";
        this.notifyIcon1.ShowBalloonTip(10000);

      }
      catch (Exception ex)
      {
        this.log.WriteLog("cancelQuake: " + ex.ToString());
      }

    }

    /// <summary>
    /// Drill, started when the scheduled time passes. It builds a fake quake one degree of latitude
    /// and two of longitude away from home, with magnitude 0 and the configured intensity and
    /// travel time, then starts the chime and popup as setQuake does. It adds nothing to history,
    /// leaves strBeforeQuakeId alone, and keeps the quakeCurrent fields it does not assign, such as
    /// ID and alert.
    /// </summary>
    private void setTraining()
    {
      try
      {
        this.quakeCurrent.dataReleaseDate = DateTime.Now;
        this.quakeCurrent.eDate = DateTime.Now;
        this.quakeCurrent.stime = Util.setting.trainingSecond;
        this.dblQuakeStime = this.quakeCurrent.stime;
        this.intChimeContinueCount = Util.setting.chimeContinueSecond;
        this.quakeCurrent.magnitude = 0;
        this.quakeCurrent.seis = Util.setting.trainingIntensity;
        this.quakeCurrent.eLat = Util.setting.lat + 1;
        this.quakeCurrent.eLon = Util.setting.lon + 2;
        this.quakeCurrent.cLat = Util.setting.lat;
        this.quakeCurrent.cLon = Util.setting.lon;

        dateQuakeArrivalTime = this.quakeCurrent.eDate.AddSeconds(this.quakeCurrent.stime);

        if (Util.isChimePlaying() == false)
        {
          Util.snChimeStart(Util.setting.volumeLevel, true);
        }
        this.blnSoundPlayingFlg = true;

        // This exact spelling is compared in picOccurTimeArea_Paint to show the drill banner
        // instead of the origin time; the two strings must match.
        this.strPopupingQuakeID = "traning";

        if (Util.setting.sendTabKeycode)
        {
          System.Windows.Forms.SendKeys.SendWait("{TAB}");
        }

        // dblQuakeStime equals stime here, so tick is 0 for a whole-second setting and the
        // animation starts from the beginning.
        String strHtmlPath = @Path.GetFullPath("map.html") + "?cmd=quake&stime=" + this.quakeCurrent.stime + "&tick=" + ((int)this.quakeCurrent.stime - this.dblQuakeStime) + "&elat=" + this.quakeCurrent.eLat + "&elan=" + this.quakeCurrent.eLon + "&clat=" + this.quakeCurrent.cLat + "&clan=" + this.quakeCurrent.cLon;
        this.webBrowser1.Navigate(strHtmlPath);
        if (Util.MODE == Mode.DEBUG)
        {
          this.log.WriteLog("[DEBUG]表示用URL: " + strHtmlPath);
        }

        this.disp();

      }
      catch (Exception ex)
      {
        this.log.WriteLog("setTraining: " + ex.ToString());
      }

    }

    /// <summary>
    /// Draws the current clock onto the header image; timer1_Tick invalidates it every 100 ms while
    /// the form is shown.
    /// </summary>
    private void picCurrentTimeArea_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        Graphics objGraphics = e.Graphics;

        objGraphics.DrawString(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), this.objCurrentTimeViewFont, this.objCurrentTimeViewBrush, this.objCurrentTimeViewPoint);

      }
      catch (Exception ex)
      {
        this.log.WriteLog("picCurrentTimeArea_Paint: " + ex.ToString());
      }

    }

    /// <summary>
    /// Repainted every half-second while the form is shown. Magnitude is drawn as blue digit images
    /// (6.8 gives "6" at x 28, "." at 50, "8" at 53) and the intensity label from Util.getScale as
    /// one or two images. The countdown is drawn as red digits aligned right, so the last digit is
    /// always at x 117 (17 gives "1" at 95 and "7" at 117).
    /// </summary>
    private void picQuakeInfoArea_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        Graphics objGraphics = e.Graphics;

        // 都道府県名
        objGraphics.DrawString(Util.setting.city, this.objCityViewFont, this.objCityViewBrush, this.objCityViewPoint);

        String strTemp = this.quakeCurrent.magnitude.ToString("f1");

        // Negative magnitude or intensity values skip their digits.
        if (this.quakeCurrent.magnitude >= 0)
        {
          objGraphics.DrawImage(Util.getBlueNum(strTemp.Substring(0, 1)), 28, 138);
          objGraphics.DrawImage(Util.getBlueNum("."), 50, 138);
          objGraphics.DrawImage(Util.getBlueNum(strTemp.Substring(2, 1)), 53, 138);


        }

        if (this.quakeCurrent.seis >= 0)
        {
          strTemp = Util.getScale(this.quakeCurrent.seis);
          if (strTemp.Length == 1)
          {
            objGraphics.DrawImage(Util.getBlueNum(strTemp), 200, 138);
          }
          else if (strTemp.Length == 2)
          {
            objGraphics.DrawImage(Util.getBlueNum(strTemp.Substring(0, 1)), 187, 138);
            objGraphics.DrawImage(Util.getBlueNum(strTemp.Substring(1, 1)), 207, 138);
          }
        }

        // The frame index advances with tick5, one frame per half-second, and wraps at
        // Util.ARROW_MAX.
        objGraphics.DrawImage(Util.ARROW[this.tick5 % Util.ARROW_MAX], 90, 60);
        strTemp = Math.Floor(this.dblQuakeStime) + "";
        if (strTemp.Length == 3)
        {
          objGraphics.DrawImage(Util.getRedNum(strTemp.Substring(0, 1)), 76, 135);
          objGraphics.DrawImage(Util.getRedNum(strTemp.Substring(1, 1)), 98, 135);
          objGraphics.DrawImage(Util.getRedNum(strTemp.Substring(2, 1)), 120, 135);
        }
        else if (strTemp.Length == 2)
        {
          objGraphics.DrawImage(Util.getRedNum(strTemp.Substring(0, 1)), 95, 135);
          objGraphics.DrawImage(Util.getRedNum(strTemp.Substring(1, 1)), 117, 135);
        }
        else if (strTemp.Length == 1)
        {
          objGraphics.DrawImage(Util.getRedNum(strTemp), 117, 135);
        }

        // Alert blink: the sign is hidden when tick5 is a multiple of 4, that is for one
        // half-second in every two seconds.
        if (this.quakeCurrent.alert)
        {
          if (this.tick5 % 4 == 0)
          {
            this.picAlertSign.Visible = false;
          }
          else
          {
            this.picAlertSign.Visible = true;
          }
        }
        else
        {
          this.picAlertSign.Visible = false;
        }

      }
      catch (Exception ex)
      {
        this.log.WriteLog("picQuakeInfoArea_Paint: " + ex.ToString());
      }

    }

    /// <summary>
    /// Puts back the tray menu that unSetMenu removes when the settings or version window is
    /// opened.
    /// </summary>
    public void setMenu()
    {
      try
      {
        this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
      }
      catch (Exception ex)
      {
        this.log.WriteLog("setMenu: " + ex.ToString());
      }

    }

    public void unSetMenu()
    {
      try
      {
        this.notifyIcon1.ContextMenuStrip = null;
      }
      catch (Exception ex)
      {
        this.log.WriteLog("unSetMenu: " + ex.ToString());
      }

    }

    /// <summary>
    /// Main 100 ms clock on the UI thread. Every tick it takes over a passed-on report and repaints
    /// the clock. Every fifth tick it updates the countdown or starts a due drill, ends the alert
    /// when both counts are 0 and repaints the quake panel. Every tenth tick it lowers the chime
    /// count and refreshes the tooltip; it also counts days for the 30-day log rotation.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
      try
      {
        // Wraps back to 0 at 2147040000, which is below int.MaxValue and a multiple of 864000, so
        // the increments never overflow and the half-second, one-second and daily cadences stay
        // aligned.
        if (this.tick >= 2147040000)
        {
          this.tick = 0;
        }

        if (this.tick5 >= 2147040000)
        {
          this.tick5 = 0;
        }

        this.tick = this.tick + 1;

        if (this.tick % 5 == 0)
        {
          this.tick5 = this.tick5 + 1;

          // While an alert is active and not cancelled, the countdown follows the arrival time;
          // with no active alert this branch starts a scheduled drill instead.
          if ((this.strPopupingQuakeID != "") && ((this.strCancelQuakeID == "" || this.strCancelQuakeID != this.strPopupingQuakeID)))
          {
            this.timespanCalcTemp = this.dateQuakeArrivalTime - DateTime.Now;
            this.dblQuakeStime = Math.Round(this.timespanCalcTemp.TotalSeconds, 0);
            if (this.dblQuakeStime < 0)
            {
              this.dblQuakeStime = 0;
            }
          }
          else
          {
            
            // 訓練時間はタイマで定刻スタートにする
            // 連打対策
            if (Util.setting.trainingCk == true && Util.setting.schejuleDate <= DateTime.Now)
            {
              // The schedule flag is cleared and saved before setTraining, so the drill fires once
              // even though this check repeats every half-second.
              Util.noticeForm.trainingCk.Checked = false;
              Util.setting.trainingCk = false;
              Util.saveSetting();
              this.setTraining();
            }
            
          }

          // Both counts at 0 end the alert: the chime stops once, strPopupingQuakeID is cleared
          // (the menus and history items work again), and the ad form is shown if connected.
          if (this.dblQuakeStime <= 0 && this.intChimeContinueCount <= 0)
          {
            this.dblQuakeStime = 0;
            this.intChimeContinueCount = 0;
            if (this.blnSoundPlayingFlg == true)
            {
              Util.snChimeStop();
              this.blnSoundPlayingFlg = false;
              this.strPopupingQuakeID = "";
              if (this.intConnectStatus == 1)
              {
                Util.showAdForm(false);
              }
            }
          }

          if (this.blnFormShowingFlg == true)
          {
            this.picQuakeInfoArea.Invalidate();
          }
        }

        if (this.tick % 10 == 0)
        {
          // Lowered once per second, and only after the arrival countdown has reached 0.
          if (this.dblQuakeStime <= 0 && this.intChimeContinueCount > 0)
          {
            this.intChimeContinueCount = this.intChimeContinueCount - 1;
          }

          this.setNotify();
          Application.DoEvents();
        }

        // 10 * 60 * 60 * 24 = 864000 ticks of 100 ms make one day; after 30 days the log is
        // rotated and the current link state is written to the new log.
        if (this.tick % (10 * 60 * 60 * 24) == 0)
        {
          this.tickDay = this.tickDay + 1;
        }

        if (this.tickDay >= 30)
        {
          this.tickDay = 0;
          this.log.rotate();
          this.log.WriteLog("情報: ログを消去しました");

          if (this.intConnectStatus == 1)
          {
            this.log.WriteLog("情報: 地震監視中です");
          }
          else
          {
            this.log.WriteLog("情報: 切断中です");
          }
        }

        // The receiver thread only hands over quakeReceived and raises blnQuakeOnFlg. quakeCurrent
        // is set and setQuake runs here on the UI thread within one tick (≤100 ms).
        if (this.blnQuakeOnFlg == true)
        {
          this.blnQuakeOnFlg = false;
          this.quakeCurrent.set(this.quakeReceived);
          this.setQuake();
        }

        if (this.blnFormShowingFlg == true)
        {
          this.picCurrentTimeArea.Invalidate();
        }
      }
      catch (Exception ex)
      {
        this.log.WriteLog("timer1_Tick: " + ex.ToString());
      }

    }

    /// <summary>
    /// Always stops the chime and closes the ad form. A user close while the popup is shown is
    /// cancelled and only hides the window, unless applicationExit has set blnAppExitModeFlg; any
    /// other close goes ahead.
    /// </summary>
    private void Form1_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        Util.snChimeStop();
        Util.closeAdForm();

        if (this.blnFormShowingFlg == true)
        {
          if (this.blnAppExitModeFlg == false && e.CloseReason == CloseReason.UserClosing)
          {
            e.Cancel = true;
            this.Visible = false;
            this.blnFormShowingFlg = false;
          }
        }
      }
      catch (Exception ex)
      {
        // On an exception the close is allowed to go ahead.
        e.Cancel = false;
        this.log.WriteLog("Main_FormClosing: " + ex.ToString());
      }

    }

    /// <summary>
    /// Shutdown path. It sets exit mode so FormClosing will not cancel, tears down the connection
    /// as reconnectToServer does but ignores errors, logs, disposes the log and the other forms,
    /// and unhooks SessionEnding. With blnKillModeFlg true the process ends at once with
    /// Environment.Exit(0); otherwise Application.Exit closes the forms normally.
    /// </summary>
    public void applicationExit(Boolean blnKillModeFlg)
    {
      try
      {
        this.blnAppExitModeFlg = true;

        if (this.threadReciver != null)
        {
          this.blnReciverThreadRunFlg = false;
          this.threadReciver.Abort();
          this.threadReciver = null;
        }

        if (this.clientReader != null)
        {
          this.clientReader.Close();
          this.clientReader.Dispose();
          this.clientReader = null;
        }

        if (this.clientWriter != null)
        {
          this.clientWriter.Close();
          this.clientWriter.Dispose();
          this.clientWriter = null;
        }

        if (this.stream != null)
        {
          this.stream.Close();
          this.stream.Dispose();
          this.stream = null;
        }

        if (this.client != null)
        {
          this.client.Close();
          this.client = null;
        }

      }
      catch (Exception)
      {
      }

      if (blnKillModeFlg == true)
      {
        this.log.WriteLog("情報: SignalNow Express [" + Mode.getMode(Util.MODE) + "] 終了（シャットダウン）");
      }
      else
      {
        this.log.WriteLog("情報: SignalNow Express [" + Mode.getMode(Util.MODE) + "] 終了（通常終了）");
      }
      this.log.Dispose();

      this.notifyIcon1.Visible = false;
      Util.versionForm.Dispose();
      Util.noticeForm.Dispose();
      if (Util.adForm != null)
      {
        Util.adForm.Dispose();
      }

      // A new delegate for the same static method compares equal to the registered one, so this
      // removes the handler.
      SystemEvents.SessionEnding -= new SessionEndingEventHandler(SystemEvents_SessionEnding);

      if (blnKillModeFlg == true)
      {
        System.Environment.Exit(0);
      }
      else
      {
        Application.Exit();
      }
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.applicationExit(false);
    }

    /// <summary>
    /// Shows the popup: repaints the origin time, shows the stop button, restores a minimized
    /// window, sets blnFormShowingFlg so timer1 repaints, and brings the form to the front.
    /// </summary>
    private void disp()
    {
      try
      {
        this.picOccurTimeArea.Invalidate();
        this.btnAlarmStop.Visible = true;

        this.Visible = true;
        if (this.WindowState == FormWindowState.Minimized)
        {
          this.WindowState = FormWindowState.Normal;
        }
        this.blnFormShowingFlg = true;
        this.Activate();
      }
      catch (Exception ex)
      {
        this.log.WriteLog("disp: " + ex.ToString());
      }

    }

    private void dispToolStripMenuItem_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Does nothing while an alert or drill is active. Otherwise it shows the version window and
    /// removes the tray menu until setMenu puts it back.
    /// </summary>
    private void versionToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.strPopupingQuakeID != "")
      {
        return;
      }

      Util.versionForm.Visible = true;
      this.unSetMenu();
    }

    private void exportLogToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.log.ExportLogFile();
    }

    /// <summary>
    /// Brings an open version or settings window to the front; with neither open, a click does
    /// nothing.
    /// </summary>
    private void notifyIcon1_Click(object sender, EventArgs e)
    {
      if (Util.versionForm.Visible == true)
      {
        Util.versionForm.Activate();
      }
      else if (Util.noticeForm.Visible == true)
      {
        Util.noticeForm.Activate();
      }
    }

    /// <summary>
    /// Same gating as the version item: blocked during an alert, and removes the tray menu while
    /// the settings window is open.
    /// </summary>
    private void noticeToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.strPopupingQuakeID != "")
      {
        return;
      }

      Util.noticeForm.Visible = true;
      this.unSetMenu();
    }

    /// <summary>
    /// Opens Util.ST_LINK through the shell with Process.Start.
    /// </summary>
    private void picBanner_Click(object sender, EventArgs e)
    {
      System.Diagnostics.Process.Start(Util.ST_LINK);
    }

    /// <summary>
    /// Replays the newest entry, matching item 1 in setHistory; the "--" text guards the empty case
    /// and an active alert blocks it. The countdown and chime count are zeroed so the replay does
    /// not count down, and the map is drawn at full stime, with the wave already at the site.
    /// </summary>
    private void historyToolStripMenuItem1_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.historyToolStripMenuItem1.Text != "--" && this.strPopupingQuakeID == "")
        {
          Quake objTgtQuake = this.history[this.history.Count - 1];
          String strHtmlPath = @Path.GetFullPath("map.html") + "?cmd=quake&stime=" + objTgtQuake.stime + "&tick=" + ((int)(objTgtQuake.stime)) + "&elat=" + objTgtQuake.eLat + "&elan=" + objTgtQuake.eLon + "&clat=" + objTgtQuake.cLat + "&clan=" + objTgtQuake.cLon;
          this.webBrowser1.Navigate(strHtmlPath);
          this.quakeCurrent.set(objTgtQuake);
          this.dblQuakeStime = 0;
          this.intChimeContinueCount = 0;
          this.log.WriteLog("地震表示: 過去の地震を表示しました (1)");
          if (Util.setting.sendTabKeycode)
          {
            System.Windows.Forms.SendKeys.SendWait("{TAB}");
          }
          this.disp();
          if (Util.MODE == Mode.DEBUG)
          {
            this.log.WriteLog("[DEBUG]表示用URL: " + strHtmlPath);
          }
          Util.showAdForm(false);
        }
      }
      catch (Exception ex)
      {
        this.log.WriteLog("historyToolStripMenuItem1_Click: " + ex.ToString());
      }

    }

    /// <summary>
    /// Same as item 1 for the second newest entry, with an explicit count check;
    /// Util.showAdForm(false) runs here even when nothing is shown.
    /// </summary>
    private void historyToolStripMenuItem2_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.history.Count >= 2)
        {
          if (this.historyToolStripMenuItem2.Text != "--" && this.strPopupingQuakeID == "")
          {
            Quake objTgtQuake = this.history[this.history.Count - 2];
            String strHtmlPath = @Path.GetFullPath("map.html") + "?cmd=quake&stime=" + objTgtQuake.stime + "&tick=" + ((int)(objTgtQuake.stime)) + "&elat=" + objTgtQuake.eLat + "&elan=" + objTgtQuake.eLon + "&clat=" + objTgtQuake.cLat + "&clan=" + objTgtQuake.cLon;
            this.webBrowser1.Navigate(strHtmlPath);
            this.quakeCurrent.set(objTgtQuake);
            this.dblQuakeStime = 0;
            this.intChimeContinueCount = 0;
            this.log.WriteLog("地震表示: 過去の地震を表示しました (2)");
            if (Util.setting.sendTabKeycode)
            {
              System.Windows.Forms.SendKeys.SendWait("{TAB}");
            }
            this.disp();
            if (Util.MODE == Mode.DEBUG)
            {
              this.log.WriteLog("[DEBUG]表示用URL: " + strHtmlPath);
            }
          }
        }
        Util.showAdForm(false);
      }
      catch (Exception ex)
      {
        this.log.WriteLog("historyToolStripMenuItem2_Click: " + ex.ToString());
      }

    }

    /// <summary>
    /// Same again for the third newest entry, history[Count - 3].
    /// </summary>
    private void historyToolStripMenuItem3_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.history.Count >= 3)
        {
          if (this.historyToolStripMenuItem3.Text != "--" && this.strPopupingQuakeID == "")
          {
            Quake objTgtQuake = this.history[this.history.Count - 3];
            String strHtmlPath = @Path.GetFullPath("map.html") + "?cmd=quake&stime=" + objTgtQuake.stime + "&tick=" + ((int)(objTgtQuake.stime)) + "&elat=" + objTgtQuake.eLat + "&elan=" + objTgtQuake.eLon + "&clat=" + objTgtQuake.cLat + "&clan=" + objTgtQuake.cLon;
            this.webBrowser1.Navigate(strHtmlPath);
            this.quakeCurrent.set(objTgtQuake);
            this.dblQuakeStime = 0;
            this.intChimeContinueCount = 0;
            this.log.WriteLog("地震表示: 過去の地震を表示しました (3)");
            if (Util.setting.sendTabKeycode)
            {
              System.Windows.Forms.SendKeys.SendWait("{TAB}");
            }
            this.disp();
            if (Util.MODE == Mode.DEBUG)
            {
              this.log.WriteLog("[DEBUG]表示用URL: " + strHtmlPath);
            }
          }
        }
        Util.showAdForm(false);
      }
      catch (Exception ex)
      {
        this.log.WriteLog("historyToolStripMenuItem3_Click: " + ex.ToString());
      }

    }

    /// <summary>
    /// Flips the menu check, stores the new value in Util.AUTO and persists it with Util.saveAuto.
    /// </summary>
    private void autoLoginToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Util.AUTO = this.autoLoginToolStripMenuItem.Checked = !this.autoLoginToolStripMenuItem.Checked;
      Util.saveAuto();
    }

    /// <summary>
    /// Runs every 60 s on the UI thread. blnSendRequested is read before connectCheck because
    /// sendKeep lowers intKeepAliveSkipTimes; as a result, the daily job counters advance only on
    /// minutes when a probe was actually due and the link is up.
    /// </summary>
    private void timerForKeepalive_Tick(object sender, EventArgs e)
    {
      Boolean blnSendRequested = !(this.intKeepAliveSkipTimes > 0);

      this.connectCheck();

      if (this.intConnectStatus == 1)
      {
        if (blnSendRequested == true)
        {
          this.intVersionCheckIntervalCount--;
          if (this.intVersionCheckIntervalCount <= 0)
          {
            this.intVersionCheckIntervalCount = 24 * 60;
            this.getNewVersionInfo();
          }

          this.intSneInformationCheckIntervalCount--;
          if (this.intSneInformationCheckIntervalCount <= 0)
          {
            this.intSneInformationCheckIntervalCount = 24 * 60;
            this.requestSneInformation();
          }

          this.intAdUrlCheckIntervalCount--;
          if (this.intAdUrlCheckIntervalCount <= 0)
          {
            this.intAdUrlCheckIntervalCount = 24 * 60;
            this.requestSneAdDataUrl();
          }

          this.intAdDataRefreshIntervalCount--;
          if (this.intAdDataRefreshIntervalCount <= 0)
          {
            this.intAdDataRefreshIntervalCount = 24 * 60;
            this.requestSneAdDataFiles();
          }
        }
      }

    }

    /// <summary>
    /// Logs only on the change from connected to disconnected, so repeated calls write a single
    /// line.
    /// </summary>
    private void setStatusIsDiscennected()
    {
      if (this.intConnectStatus != 0)
      {
        this.log.WriteLog("情報: サーバーから切断しました。");
      }
      this.intConnectStatus = 0;
    }

    /// <summary>
    /// Static because it is attached to SystemEvents. It lets the session end and exits through
    /// applicationExit(true), which ends the process itself.
    /// </summary>
    private static void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
    {
      e.Cancel = false;

      Util.form1.applicationExit(true);
      Environment.Exit(0);
    }

    /// <summary>
    /// Stops only the sound; blnSoundPlayingFlg, the countdown and strPopupingQuakeID are left for
    /// timer1_Tick to clear.
    /// </summary>
    private void btnAlarmStop_Click(object sender, EventArgs e)
    {
      Util.snChimeStop();
      this.btnAlarmStop.Visible = false;
    }

    /// <summary>
    /// Shows the origin time, or the drill banner while strPopupingQuakeID is "traning".
    /// </summary>
    private void picOccurTimeArea_Paint(object sender, PaintEventArgs e)
    {
      try
      {
        Graphics objGraphics = e.Graphics;

        // 地震発生時刻
        if (this.strPopupingQuakeID != "traning")
        {
          objGraphics.DrawString(this.quakeCurrent.eDate.ToString("yyyy/MM/dd HH:mm:ss"), this.objEqOccurTimeViewFont, this.objEqOccurTimeViewBrush, this.objEqOccurTimeViewPoint);
        }
        else
        {
          objGraphics.DrawString("【訓練動作　実施中】", this.objEqOccurTimeViewFont, this.objEqOccurTimeViewBrush, this.objEqOccurTimeViewPoint);
        }
      }
      catch (Exception ex)
      {
        this.log.WriteLog("picOccurTimeArea_Paint: " + ex.ToString());
      }

    }

    /// <summary>
    /// Sends a bare HTTP/1.0 GET over a raw socket and reads up to 1000 bytes until the server closes.
    /// Substring(11) drops "sneVersion=".
    /// </summary>
    private void getNewVersionInfo()
    {
      TcpClient client = null;
      NetworkStream stream = null;
      int intTemp;
      Boolean blnNewVersionFlg = false;

      try
      {
        client = new TcpClient(System.Configuration.ConfigurationManager.AppSettings["versionServer"] ?? "www.vendor-site.example", Int32.Parse(System.Configuration.ConfigurationManager.AppSettings["versionPort"] ?? "80"));
        stream = client.GetStream();

        Byte[] sendBytes     = System.Text.Encoding.ASCII.GetBytes("GET /sne_version_info.txt HTTP/1.0" + "\r\n" + "\r\n");
        stream.Write(sendBytes, 0, sendBytes.Length);

        Byte[] recvBytes     = new Byte[1000];
        int intRecvLength = 0;
        int intReadLength;
        // Reads until the buffer holds 1000 bytes or Read returns 0 because the server closed; a
        // longer reply is cut at 1000 bytes.
        while ((intRecvLength < recvBytes.Length) && ((intReadLength = stream.Read(recvBytes, intRecvLength, recvBytes.Length - intRecvLength)) > 0))
        {
          intRecvLength += intReadLength;
        }

        stream.Close();
        stream = null;
        client.Close();
        client = null;

        // The whole buffer is decoded, unused zero bytes included. Only the first "sneVersion="
        // match with four dotted number groups is used; with no match the method returns without
        // notice.
        String responseData = System.Text.Encoding.Default.GetString(recvBytes);
        System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(responseData, "sneVersion=[0-9]*[\\.][0-9]*[\\.][0-9]*[\\.][0-9]*", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        if (mc.Count > 0)
        {
          responseData = mc[0].Value;
          responseData = responseData.Substring(11);
        }
        else
        {
          return;
        }

        String[] newVerSplitStrings = responseData.Split('.');
        String[] thisVerSplitStrings = Util.VERSION.Split('.');

        for (intTemp = 0; intTemp < 4; intTemp++)
        {
          if (int.Parse(newVerSplitStrings[intTemp]) > int.Parse(thisVerSplitStrings[intTemp]))
          {
            blnNewVersionFlg = true;
            break;
          }
          else if (int.Parse(newVerSplitStrings[intTemp]) < int.Parse(thisVerSplitStrings[intTemp]))
          {
            blnNewVersionFlg = false;
            break;
          }
        }

        if (blnNewVersionFlg == true)
        {
          this.notifyIcon1.BalloonTipTitle = Util.TITLE;
          this.notifyIcon1.BalloonTipText = "新しいバージョン " + responseData + " が公開されています。\n公式サイトから取得し、バージョンアップして下さい。";
          this.notifyIcon1.ShowBalloonTip(5000);
        }

      }
      catch (Exception ex)
      {
        if (stream != null) { stream.Close(); }
        if (client != null) { client.Close(); }
        this.log.WriteLog("getNewVersionInfo: " + ex.ToString());
      }

    }

    /// <summary>
    /// Asks for the notice text; the "81:" reply is handled in receive through viewSneInformation.
    /// </summary>
    public void requestSneInformation()
    {
      try
      {
        this.send("81" + "\n");
      }
      catch (Exception ex)
      {
        this.log.WriteLog("requestSneInformation: " + ex.ToString());
      }

    }

    /// <summary>
    /// Asks for the ad data URL; the "82:" reply is handled in receive through setSneAdDataUrl.
    /// </summary>
    public void requestSneAdDataUrl()
    {
      try
      {
        this.send("82" + "\n");
      }
      catch (Exception ex)
      {
        this.log.WriteLog("requestSneAdDataUrl: " + ex.ToString());
      }

    }

    /// <summary>
    /// Called on the receiver thread. Blank text, and text equal to the last notice shown
    /// (Util.SNEViewdInfoData), are ignored, so a repeated daily reply does not show the balloon
    /// again.
    /// </summary>
    public void viewSneInformation(String strInfo)
    {
      try
      {
        if (strInfo.Length <= 0)
        {
          return;
        }

        strInfo = strInfo.Trim();
        if (strInfo == "")
        {
          return;
        }

        if (strInfo == Util.SNEViewdInfoData)
        {
          return;
        }

        Util.SNEViewdInfoData = strInfo;

        this.notifyIcon1.BalloonTipTitle = Util.TITLE;
        this.notifyIcon1.BalloonTipText = "【お知らせ】\n" + strInfo;
        this.notifyIcon1.ShowBalloonTip(5000);
      }
      catch (Exception ex)
      {
        this.log.WriteLog("viewSneInformation: " + ex.ToString());
      }

    }

    public void setSneAdDataUrl(String strUrl)
    {
      try
      {
        if (strUrl.Length < 9)
        {
          return;
        }

        strUrl = strUrl.Trim();
        if (strUrl == "")
        {
          return;
        }

        if (!(strUrl.Substring(0, 7) == "http://") && !(strUrl.Substring(0, 8) == "https://"))
        {
          this.log.WriteLog("情報: 制御データ不一致（CODE=82A）");
          return;
        }

        if (strUrl.Substring(strUrl.Length - 1, 1) != "/")
        {
          strUrl = strUrl + "/";
        }

        Util.SNEAdDataUrl = strUrl;
      }
      catch (Exception ex)
      {
        this.log.WriteLog("setSneAdDataUrl: " + ex.ToString());
      }

    }

    /// <summary>
    /// Runs Util.getAdData on a new thread, off the UI thread; each call starts another thread and
    /// overwrites threadAdDataGetter.
    /// </summary>
    public void requestSneAdDataFiles()
    {
      try
      {
        this.threadAdDataGetter = new Thread(new ThreadStart(Util.getAdData));
        this.threadAdDataGetter.Start();
      }
      catch (Exception ex)
      {
        this.log.WriteLog("requestSneAdDataFiles: " + ex.ToString());
      }

    }

    /// <summary>
    /// Standard designer disposal of the components container, which owns the tray icon, the
    /// context menu and both timers.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. timer1 is enabled here with no Interval, so it ticks at the 100 ms default;
    /// timerForKeepalive stays off until the constructor enables it. Controls added earlier sit on
    /// top, so the web browser, added last, lies beneath the picture boxes.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.notifyIcon1 = new NotifyIcon(this.components);
      this.contextMenuStrip1 = new ContextMenuStrip(this.components);
      this.noticeToolStripMenuItem = new ToolStripMenuItem();
      this.dispToolStripMenuItem = new ToolStripMenuItem();
      this.historyToolStripMenuItem1 = new ToolStripMenuItem();
      this.historyToolStripMenuItem2 = new ToolStripMenuItem();
      this.historyToolStripMenuItem3 = new ToolStripMenuItem();
      this.toolStripSeparator1 = new ToolStripSeparator();
      this.versionToolStripMenuItem = new ToolStripMenuItem();
      this.exportLogToolStripMenuItem = new ToolStripMenuItem();
      this.toolStripSeparator3 = new ToolStripSeparator();
      this.autoLoginToolStripMenuItem = new ToolStripMenuItem();
      this.exitToolStripMenuItem = new ToolStripMenuItem();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.picBanner = new PictureBox();
      this.picCurrentTimeArea = new PictureBox();
      this.picQuakeInfoArea = new PictureBox();
      this.webBrowser1 = new WebBrowser();
      this.timerForKeepalive = new System.Windows.Forms.Timer(this.components);
      this.btnAlarmStop = new PictureBox();
      this.picOccurTimeArea = new PictureBox();
      this.picAlertSign = new PictureBox();
      this.contextMenuStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picBanner)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCurrentTimeArea)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picQuakeInfoArea)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnAlarmStop)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picOccurTimeArea)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAlertSign)).BeginInit();
      this.SuspendLayout();
      // notifyIcon1
      this.notifyIcon1.BalloonTipIcon = ToolTipIcon.Info;
      this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
      this.notifyIcon1.Icon = ((Icon)(resources.GetObject("notifyIcon1.Icon")));
      this.notifyIcon1.Text = "SignalNow Express";
      this.notifyIcon1.Visible = true;
      this.notifyIcon1.Click += new EventHandler(this.notifyIcon1_Click);
      // contextMenuStrip1
      this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
        this.noticeToolStripMenuItem,
        this.dispToolStripMenuItem,
        this.toolStripSeparator1,
        this.versionToolStripMenuItem,
        this.exportLogToolStripMenuItem,
        this.toolStripSeparator3,
        this.autoLoginToolStripMenuItem,
        this.exitToolStripMenuItem});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new Size(156, 148);
      // noticeToolStripMenuItem
      this.noticeToolStripMenuItem.Name = "noticeToolStripMenuItem";
      this.noticeToolStripMenuItem.Size = new Size(155, 22);
      this.noticeToolStripMenuItem.Text = "設定";
      this.noticeToolStripMenuItem.Click += new EventHandler(this.noticeToolStripMenuItem_Click);
      // dispToolStripMenuItem
      this.dispToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
        this.historyToolStripMenuItem1,
        this.historyToolStripMenuItem2,
        this.historyToolStripMenuItem3});
      this.dispToolStripMenuItem.Name = "dispToolStripMenuItem";
      this.dispToolStripMenuItem.Size = new Size(155, 22);
      this.dispToolStripMenuItem.Text = "表示した地震";
      this.dispToolStripMenuItem.Click += new EventHandler(this.dispToolStripMenuItem_Click);
      // historyToolStripMenuItem1
      this.historyToolStripMenuItem1.Name = "historyToolStripMenuItem1";
      this.historyToolStripMenuItem1.Size = new Size(82, 22);
      this.historyToolStripMenuItem1.Text = "--";
      this.historyToolStripMenuItem1.Click += new EventHandler(this.historyToolStripMenuItem1_Click);
      // historyToolStripMenuItem2
      this.historyToolStripMenuItem2.Name = "historyToolStripMenuItem2";
      this.historyToolStripMenuItem2.Size = new Size(82, 22);
      this.historyToolStripMenuItem2.Text = "--";
      this.historyToolStripMenuItem2.Click += new EventHandler(this.historyToolStripMenuItem2_Click);
      // historyToolStripMenuItem3
      this.historyToolStripMenuItem3.Name = "historyToolStripMenuItem3";
      this.historyToolStripMenuItem3.Size = new Size(82, 22);
      this.historyToolStripMenuItem3.Text = "--";
      this.historyToolStripMenuItem3.Click += new EventHandler(this.historyToolStripMenuItem3_Click);
      // toolStripSeparator1
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size(152, 6);
      // versionToolStripMenuItem
      this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
      this.versionToolStripMenuItem.Size = new Size(155, 22);
      this.versionToolStripMenuItem.Text = "バージョン情報(&V)";
      this.versionToolStripMenuItem.Click += new EventHandler(this.versionToolStripMenuItem_Click);
      // exportLogToolStripMenuItem
      this.exportLogToolStripMenuItem.Name = "exportLogToolStripMenuItem";
      this.exportLogToolStripMenuItem.Size = new Size(155, 22);
      this.exportLogToolStripMenuItem.Text = "ログ書出し";
      this.exportLogToolStripMenuItem.Click += new EventHandler(this.exportLogToolStripMenuItem_Click);
      // toolStripSeparator3
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      this.toolStripSeparator3.Size = new Size(152, 6);
      // autoLoginToolStripMenuItem
      this.autoLoginToolStripMenuItem.Name = "autoLoginToolStripMenuItem";
      this.autoLoginToolStripMenuItem.Size = new Size(155, 22);
      this.autoLoginToolStripMenuItem.Text = "自動ログイン";
      this.autoLoginToolStripMenuItem.Click += new EventHandler(this.autoLoginToolStripMenuItem_Click);
      // exitToolStripMenuItem
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new Size(155, 22);
      this.exitToolStripMenuItem.Text = "終了(&X)";
      this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
      // timer1
      this.timer1.Enabled = true;
      this.timer1.Tick += new EventHandler(this.timer1_Tick);
      // picBanner
      this.picBanner.Image = global::WindowsFormsApplication1.Properties.Resources.Banner01_88x31;
      this.picBanner.Location = new Point(525, 621);
      this.picBanner.Name = "picBanner";
      this.picBanner.Size = new Size(88, 31);
      this.picBanner.SizeMode = PictureBoxSizeMode.AutoSize;
      this.picBanner.TabIndex = 4;
      this.picBanner.TabStop = false;
      this.picBanner.Click += new EventHandler(this.picBanner_Click);
      // picCurrentTimeArea
      this.picCurrentTimeArea.Image = global::WindowsFormsApplication1.Properties.Resources.Top02;
      this.picCurrentTimeArea.Location = new Point(0, 0);
      this.picCurrentTimeArea.Name = "picCurrentTimeArea";
      this.picCurrentTimeArea.Size = new Size(625, 51);
      this.picCurrentTimeArea.SizeMode = PictureBoxSizeMode.StretchImage;
      this.picCurrentTimeArea.TabIndex = 0;
      this.picCurrentTimeArea.TabStop = false;
      this.picCurrentTimeArea.Paint += new PaintEventHandler(this.picCurrentTimeArea_Paint);
      // picQuakeInfoArea
      this.picQuakeInfoArea.Image = global::WindowsFormsApplication1.Properties.Resources.Screen02;
      this.picQuakeInfoArea.Location = new Point(2, 50);
      this.picQuakeInfoArea.Name = "picQuakeInfoArea";
      this.picQuakeInfoArea.Size = new Size(268, 175);
      this.picQuakeInfoArea.TabIndex = 5;
      this.picQuakeInfoArea.TabStop = false;
      this.picQuakeInfoArea.Paint += new PaintEventHandler(this.picQuakeInfoArea_Paint);
      // webBrowser1
      this.webBrowser1.Location = new Point(0, 50);
      this.webBrowser1.MinimumSize = new Size(20, 20);
      this.webBrowser1.Name = "webBrowser1";
      this.webBrowser1.ScrollBarsEnabled = false;
      this.webBrowser1.Size = new Size(625, 626);
      this.webBrowser1.TabIndex = 3;
      // timerForKeepalive
      this.timerForKeepalive.Interval = 60000;
      this.timerForKeepalive.Tick += new EventHandler(this.timerForKeepalive_Tick);
      // btnAlarmStop
      this.btnAlarmStop.BackColor = Color.Transparent;
      this.btnAlarmStop.Cursor = Cursors.Hand;
      this.btnAlarmStop.Image = ((Image)(resources.GetObject("btnAlarmStop.Image")));
      this.btnAlarmStop.Location = new Point(2, 304);
      this.btnAlarmStop.Name = "btnAlarmStop";
      this.btnAlarmStop.Size = new Size(131, 39);
      this.btnAlarmStop.SizeMode = PictureBoxSizeMode.CenterImage;
      this.btnAlarmStop.TabIndex = 6;
      this.btnAlarmStop.TabStop = false;
      this.btnAlarmStop.Click += new EventHandler(this.btnAlarmStop_Click);
      // picOccurTimeArea
      this.picOccurTimeArea.BackColor = Color.Transparent;
      this.picOccurTimeArea.Image = global::WindowsFormsApplication1.Properties.Resources.EqOccurTime;
      this.picOccurTimeArea.Location = new Point(270, 51);
      this.picOccurTimeArea.Margin = new Padding(0);
      this.picOccurTimeArea.Name = "picOccurTimeArea";
      this.picOccurTimeArea.Size = new Size(230, 40);
      this.picOccurTimeArea.SizeMode = PictureBoxSizeMode.CenterImage;
      this.picOccurTimeArea.TabIndex = 7;
      this.picOccurTimeArea.TabStop = false;
      this.picOccurTimeArea.Paint += new PaintEventHandler(this.picOccurTimeArea_Paint);
      // picAlertSign
      this.picAlertSign.BackColor = Color.Yellow;
      this.picAlertSign.Image = global::WindowsFormsApplication1.Properties.Resources.EqAlertSign;
      this.picAlertSign.Location = new Point(5, 229);
      this.picAlertSign.Name = "picAlertSign";
      this.picAlertSign.Size = new Size(261, 58);
      this.picAlertSign.SizeMode = PictureBoxSizeMode.CenterImage;
      this.picAlertSign.TabIndex = 8;
      this.picAlertSign.TabStop = false;
      // Form1
      this.AutoScaleDimensions = new SizeF(7F, 12F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackgroundImageLayout = ImageLayout.Center;
      this.ClientSize = new Size(624, 673);
      this.Controls.Add(this.btnAlarmStop);
      this.Controls.Add(this.picAlertSign);
      this.Controls.Add(this.picOccurTimeArea);
      this.Controls.Add(this.picBanner);
      this.Controls.Add(this.picCurrentTimeArea);
      this.Controls.Add(this.picQuakeInfoArea);
      this.Controls.Add(this.webBrowser1);
      this.DoubleBuffered = true;
      this.Font = new Font("ＭＳ ゴシック", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Form1";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "SignalNow Express";
      this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
      this.contextMenuStrip1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.picBanner)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picCurrentTimeArea)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picQuakeInfoArea)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnAlarmStop)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picOccurTimeArea)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.picAlertSign)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
