/*
 * Pairs a browser instance with its tab type, so each tab's kind and browser stay together.
 */
using DotNetBrowser;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
namespace AlsaTec
{
    public class TabObject
    {
        public E_TAB_TYPE tabType;
        public IBrowser browser;

        public TabObject(E_TAB_TYPE tabType, IBrowser browser)
        {
            this.tabType = tabType;
            this.browser = browser;
        }
    }
}
