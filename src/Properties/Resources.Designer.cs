// Properties/Resources.resx の厳密に型指定されたリソースクラス
namespace WindowsFormsApplication1.Properties
{
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("WindowsFormsApplication1.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap Arrow0
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Arrow0"); }
        }

        internal static global::System.Drawing.Bitmap Arrow1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Arrow1"); }
        }

        internal static global::System.Drawing.Bitmap Arrow2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Arrow2"); }
        }

        internal static global::System.Drawing.Bitmap Arrow3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Arrow3"); }
        }

        internal static global::System.Drawing.Bitmap Arrow4
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Arrow4"); }
        }

        internal static global::System.Drawing.Bitmap Arrow5
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Arrow5"); }
        }

        internal static global::System.Drawing.Bitmap Arrow6
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Arrow6"); }
        }

        internal static global::System.Drawing.Bitmap b0
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b0"); }
        }

        internal static global::System.Drawing.Bitmap b1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b1"); }
        }

        internal static global::System.Drawing.Bitmap b2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b2"); }
        }

        internal static global::System.Drawing.Bitmap b3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b3"); }
        }

        internal static global::System.Drawing.Bitmap b4
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b4"); }
        }

        internal static global::System.Drawing.Bitmap b5
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b5"); }
        }

        internal static global::System.Drawing.Bitmap b6
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b6"); }
        }

        internal static global::System.Drawing.Bitmap b7
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b7"); }
        }

        internal static global::System.Drawing.Bitmap b8
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b8"); }
        }

        internal static global::System.Drawing.Bitmap b9
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b9"); }
        }

        internal static global::System.Drawing.Bitmap b
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("b"); }
        }

        internal static global::System.Drawing.Bitmap bk
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bk"); }
        }

        internal static global::System.Drawing.Bitmap bj
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("bj"); }
        }

        internal static global::System.Drawing.Bitmap r0
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r0"); }
        }

        internal static global::System.Drawing.Bitmap r1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r1"); }
        }

        internal static global::System.Drawing.Bitmap r2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r2"); }
        }

        internal static global::System.Drawing.Bitmap r3
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r3"); }
        }

        internal static global::System.Drawing.Bitmap r4
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r4"); }
        }

        internal static global::System.Drawing.Bitmap r5
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r5"); }
        }

        internal static global::System.Drawing.Bitmap r6
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r6"); }
        }

        internal static global::System.Drawing.Bitmap r7
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r7"); }
        }

        internal static global::System.Drawing.Bitmap r8
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r8"); }
        }

        internal static global::System.Drawing.Bitmap r9
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r9"); }
        }

        internal static global::System.Drawing.Bitmap Banner01_88x31
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Banner01_88x31"); }
        }

        internal static global::System.Drawing.Bitmap Top02
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Top02"); }
        }

        internal static global::System.Drawing.Bitmap Screen02
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Screen02"); }
        }

        internal static global::System.Drawing.Bitmap EqOccurTime
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("EqOccurTime"); }
        }

        internal static global::System.Drawing.Bitmap EqAlertSign
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("EqAlertSign"); }
        }

        internal static global::System.Drawing.Icon pyonta_on
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("pyonta_on"); }
        }

        internal static global::System.Drawing.Icon pyonta_off
        {
            get { return (global::System.Drawing.Icon)ResourceManager.GetObject("pyonta_off"); }
        }

        internal static global::System.IO.Stream chimea03
        {
            get { return ResourceManager.GetStream("chimea03"); }
        }
    }
}
