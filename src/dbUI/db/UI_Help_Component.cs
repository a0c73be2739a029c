/** This is an automatically generated class by FairyGUI. Please do not modify it. **/

using FairyGUI;
using FairyGUI.Utils;

namespace dbUI.db
{
    public class UI_Help_Component : GComponent
    {
        public const string URL = "ui://r9driiz0j83icj";

        public GButton m_close_btn;
        public GButton m_left_btn;
        public GButton m_right_btn;
        public GList m_list;
        /// <summary>
        /// Tracks the current page for the arrow buttons; it starts at 0, stays within 0 to 3, and
        /// changes only through LeftOnClick and RightOnClick.
        /// </summary>
        private int pageIndex;
        public static UI_Help_Component CreateInstance()
        {
            return (UI_Help_Component)UIPackage.CreateObject("db", "Help_Component");
        }

        public override void ConstructFromXML(XML xml)
        {
            

            base.ConstructFromXML(xml);

            
            m_close_btn = (GButton)GetChild("n4");
            m_left_btn = (GButton)GetChild("n6");
            m_right_btn = (GButton)GetChild("n7");
            m_list = (GList)GetChild("n2");
            m_close_btn.onClick.Add(CloseOnClick);
            m_left_btn.onClick.Add(LeftOnClick);
            m_right_btn.onClick.Add(RightOnClick);
        }
        void CloseOnClick(EventContext context)
        {
            Dispose();
        }
        void LeftOnClick(EventContext context)
        {
            pageIndex--;
            // Clamped at 0, so pressing left on the first page scrolls to item 0 again.
            if (pageIndex <= 0)
            {
                pageIndex = 0;
            }
            m_list.ScrollToView(pageIndex,true);
        }
        void RightOnClick(EventContext context)
        {
            pageIndex++;
            // Capped at 3: from page 3 a right press stays on 3, so the arrows reach list items 0
            // to 3 only.
            if (pageIndex >= 3)
            {
                pageIndex = 3;
            }
            // The second argument makes the scroll animate.
            m_list.ScrollToView(pageIndex,true);
        }
    }
}
