using System.Threading;
using Common;

namespace Control
{
    /// <summary>
    /// Tests at start-up that the site can be reached: a thin bar that fills when its home page
    /// answered.
    /// </summary>
    public class NavigationTest : System.Windows.Forms.ProgressBar
    {
        public void Start()
        {
            new Thread(() =>
            {
                bool reached = NewC.GET_HTTP(string.Format("{0}://www.bilibili.com/", PubliConfig.HttpProt)) != "";
                try { BeginInvoke(new System.Action(() => Value = reached ? Maximum : Minimum)); }
                catch { }
            }) { IsBackground = true }.Start();
        }
    }
}
