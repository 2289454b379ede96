/*
 * Shows a wait window that, on the timer's first tick, starts a background thread to search for
 * devices, then cycles a dots label every half second. The thread clears stored device info unless
 * GlobalVar.search_with_open_function is set, runs USB and network searches as GlobalVar flags
 * allow, then sets the public search_thread_done flag.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Resources;

namespace Battery_Simulator
{
    public partial class SearchWinForm : Form
    {
        const ushort counter_max = 4;
        const ushort CycelCntMax = 2;
        private ushort counter = 0;
        /// <summary>
        /// counter indexes this array and wraps from counter_max (4) to 0, so the label shows 3, 4,
        /// 5, then 6 dots and repeats.
        /// </summary>
        private string[] DotsArray  = { "...", "....", ".....", "......" };
        private bool search_thread_first_tick = true;
        public bool search_thread_done = false;
        Thread search_thread = null;

        public SearchWinForm()
        {
            InitializeComponent();
        }

        public void search_thread_function()
        {
            SearchForDevice Searcher = new SearchForDevice();

           if(GlobalVar.search_with_open_function)
           {
            }
           else
           {
                Searcher.clearDeviceInfo();
            }


            if (GlobalVar.boolUSBEnable)
                 Searcher.USBSearch();
            if (GlobalVar.boolNETEnable)
                 Searcher.NETSearch();

            search_thread_done = true;
            GlobalVar.search_form_closed_by_user = false;

        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (search_thread_first_tick)
            {
                search_thread_first_tick = false;

                // Starting the thread on the first tick means the search begins only once the form
                // is running its timer.
                search_thread = new Thread(search_thread_function);
                search_thread.Start();
            }
            if (counter == counter_max)
                counter = 0;

            Dots.Text = DotsArray[counter++];


        }

        private void SearchWinForm_FormClosing(object sender, FormClosingEventArgs e)
        {


        }

        private void SearchWinForm_Load(object sender, EventArgs e)
        {

            // GetString looks up the key for the current UI culture, so the title follows the
            // localized resources.
            var _resources = new System.Resources.ResourceManager("Battery_Simulator.MessageStrings", typeof(SearchWinForm).Assembly);
            string StringGeneralSearch = _resources.GetString("StringGeneralSearch");

            this.Text = "DRASANEX Battery Simulator - " + StringGeneralSearch;
        }
    }
}
