/*
 * Holds the settings of a web page view: a start URL, whether the URL is reloaded on each show,
 * whether scrollbars appear and a reconnect interval in minutes. Init creates two shared call
 * options and a fixed list of seven intervals, and builds the interval grid field once.
 * OnSelectNode adds that field to the property grid with three new fields, each given this object
 * and a property name. LoadFromArray and SaveToArray read and write these values as attributes of
 * one "settings" element. Init must run before LoadFromArray, because loading assigns co_true or
 * co_false, which are null until Init sets them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using de.welvavia.config_framework;



namespace plugin_ajax
{
    #region Combobox interval
    /// <summary>
    /// Pairs a display text with a minute count for the interval choice list: ToString gives the
    /// text shown, and GetInterval gives the minutes as a string for saving.
    /// </summary>
    public class CComboInterval
    {
        string _interval = "6 h"; //for switch statement _interval = "30 min", "1 h", "2 h", "4 h", "6 h", "8 h", "12 h"
        int _minutes = 5; //30, 60, 120, 240, 360, 480, 720 //5 should not occur but it's the default

        /// <summary>
        /// Sets only the text, so minutes stay at 5 and GetInterval returns "5" for an object built
        /// this way.
        /// </summary>
        public CComboInterval(string _val)
        {
            this._interval = _val;
        }

        /// <summary>
        /// Minutes are always stored, but the text changes only for the seven listed values; for
        /// example, 45 keeps 45 minutes with the default text "6 h".
        /// </summary>
        public CComboInterval(int _val)
        {
            this._minutes = _val;
            switch (_val)
            {
                case 30: { this._interval = "30 min"; break; }
                case 60: { this._interval = "1 h"; break; }
                case 120: { this._interval = "2 h"; break; }
                case 240: { this._interval = "4 h"; break; }
                case 360: { this._interval = "6 h"; break; }
                case 480: { this._interval = "8 h"; break; }
                case 720: { this._interval = "12 h"; break; }
                default: break;
            }
        }

        public override string ToString()
        {
            return _interval;
        }

        public string GetInterval()
        {
            return this._minutes.ToString();
        }
    }
    #endregion
    public class CAjax : IPlugin 
    {
        /// <summary>
        /// The url that is opened
        /// </summary>
        private string _startURL = "";
        /// <summary>
        /// The URL that is opened on start
        /// </summary>
        public string startURL
        { get { return _startURL; } set { _startURL = value; } }

        /// <summary>
        /// wheather the url is loaded every time the web gui is called
        /// </summary>
        private CCallOption _refreshOnShow;
        public CCallOption refreshOnShow
        { get { return _refreshOnShow; } set {_refreshOnShow = value;} }

        /// <summary>
        /// should scrollbars be shown or not
        /// </summary>
        private bool _scrollbars;
        public bool scrollbars
        { get { return _scrollbars; } set { _scrollbars = value; } }
        /// <summary>
        /// the intervall to reconnect to the server in case an error occured
        /// </summary>
        private CComboInterval _Interval = new CComboInterval(720);
		public CComboInterval Interval 
		{
            get { return _Interval; }
            set { _Interval = value; } 
		}
        /// <summary>
        /// Filled in Init and handed to myInterval as its choices; an Interval created by
        /// LoadFromArray is a new object, not one of these entries.
        /// </summary>
        private List<CComboInterval> _IntervalList = new List<CComboInterval>();
        // Grid Fields
        private CGridFieldList myInterval;

        /// <summary>
        /// Shared instances: refreshOnShow always points at one of them after Init or a load, and
        /// callOptions offers both as the grid list choices.
        /// </summary>
        private CCallOption co_false;
        private CCallOption co_true;

        #region IPlugin Members

        public void Init(string _defaultLang, System.Xml.XmlReader _configXml, CPluginImageManager _pim)
        {
            co_false = new CCallOption(false, "#0-9_callonstart");
            co_true = new CCallOption(true, "#0-9_callonshow");
            // Built before refreshOnShow is set, so both the choice list and the default use the
            // same two objects.
            callOptions = new CCallOption[] { co_false, co_true };

            refreshOnShow = co_false;

            // Each call to Init appends these seven entries again, so the list grows if Init runs
            // more than once.
            _IntervalList.Add(new CComboInterval(30));
            _IntervalList.Add(new CComboInterval(60));
            _IntervalList.Add(new CComboInterval(120));
            _IntervalList.Add(new CComboInterval(240));
            _IntervalList.Add(new CComboInterval(360));
            _IntervalList.Add(new CComboInterval(480));
            _IntervalList.Add(new CComboInterval(720));

            // Built once with field id 100; OnSelectNode adds this same object on every call
            // instead of creating a new one.
            myInterval = new CGridFieldList(100,
                CQConfig.FW.Translate("#0-9_interval"),
                CQConfig.FW.Translate("#0-9_info_interval"),
                _IntervalList.ToArray(), this, "Interval");
        }

        /// <summary>
        /// Null data leaves the current values unchanged, and any parse error is swallowed, so
        /// attributes read before the error keep their new values.
        /// </summary>
        public void LoadFromArray(byte[] _data)
        {
            if (_data != null)
            {
                
                try
                {
                    XmlReader reader = XmlReader.Create(new MemoryStream(_data));

                    reader.MoveToContent();
                    // Parse the file and process each of the nodes.
                    if (!reader.IsEmptyElement)
                    {

                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element)
                            {
                                // Only "settings" elements are read and all others are ignored; if
                                // several appear, the last one wins.
                                switch (reader.Name)
                                {
                                    case "settings":
                                        {
                                            // GetAttribute gives null for a missing attribute, so
                                            // startURL can become null here.
                                            this.startURL = reader.GetAttribute("starturl");
                                            int attributeValue = 0;
                                            // TryParse leaves 0 on failure, so a missing or
                                            // non-numeric value means no scrollbars; any nonzero
                                            // number, even -1, turns them on.
                                            int.TryParse(reader.GetAttribute("scrollbars"), out attributeValue);
                                            this.scrollbars = (attributeValue == 0) ? false : true;
                                            int.TryParse(reader.GetAttribute("refreshonshow"), out attributeValue);
                                            if (attributeValue != 0)
                                            {
                                                this.refreshOnShow = co_true;
                                            }
                                            else
                                                this.refreshOnShow = co_false;
                                            // Values outside 30..720 fall back to 720: "15" gives
                                            // 720, and a missing attribute parses to 0 and also
                                            // gives 720. An in-range value not in the list, such
                                            // as 45, is kept as is.
                                            int.TryParse(reader.GetAttribute("reconnect"), out attributeValue);
                                            if (attributeValue < 30 || attributeValue > 720)
                                                attributeValue = 720;
                                            this.Interval = new CComboInterval(attributeValue);

                                            break;
                                        }
                                    default: break;
                                }

                            }
                        }
                    }
                    // Skipped when an exception is thrown above, since the catch does not close
                    // the reader.
                    reader.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private CCallOption[] callOptions;

        /// <summary>
        /// Writes &lt;project&gt;&lt;settings .../&gt;&lt;/project&gt;; on any exception _data is
        /// set to null and the error text goes to the console.
        /// </summary>
        public void SaveToArray(out byte[] _data)
        {
            MemoryStream ms = new MemoryStream();
            XmlWriter xmlWriter = XmlWriter.Create(ms);
            try
            {
                xmlWriter.WriteStartElement("project");
                xmlWriter.WriteStartElement("settings");
                xmlWriter.WriteAttributeString("starturl", this.startURL);
                xmlWriter.WriteAttributeString("scrollbars", (this.scrollbars == true) ? "1" : "0");
                // A null refreshOnShow is written as "0", the same as the false option.
                xmlWriter.WriteAttributeString("refreshonshow", (this.refreshOnShow != null) ? (this.refreshOnShow.value == true) ? "1" : "0" : "0");
                // Saves minutes rather than display text; an interval built from a string saves
                // "5", which LoadFromArray turns into 720 on the next load.
                xmlWriter.WriteAttributeString("reconnect", Interval.GetInterval());
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
                xmlWriter.Close();
                // Taken after Flush and Close, so all buffered output is in the array.
                _data = ms.ToArray();
            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveToArray() " + ex.Message);
                _data = null;
            }
        }

        public void GetLinks(ref List<CPluginLink> _lst)
        {

        }

        /// <summary>
        /// The plugin has no child items: the child methods return null or false, and the Can
        /// methods all refuse.
        /// </summary>
        public CPluginListItems GetChilds()
        {
            return null;
        }

        public void OnSelectChild(CPluginListItem _child, CGridFields cfg)
        {

        }

        public CPluginListItem CreateChild()
        {
            return null;
        }

        public bool DeleteChild(CPluginListItem _child)
        {
            return false;
        }

        public void OnItemChanged(CHsBase _item, ItemChangedTypes _type)
        {

        }

        /// <summary>
        /// Always reports valid and adds nothing to the list.
        /// </summary>
        public bool Validate(ref List<CPluginErrorItem> _lst)
        {
            return true;
        }

        public void Free()
        {

        }

        public void MoveChildUp(CPluginListItem _child)
        {

        }

        public void MoveChildDown(CPluginListItem _child)
        {

        }

        public void OnSelectNode(CGridFields _fields)
        {
            _fields.HelpTopic = "/html/index.html";

            // Fields 0 to 2 are created anew on each call, while the interval field (id 100) is
            // reused.
            _fields.Fields.Add(new CGridFieldStandard(0, CQConfig.FW.Translate("#0-9_starturl"), CQConfig.FW.Translate("#0-9_starturl_comment"), this, "startURL"));
            _fields.Fields.Add(new CGridFieldList(1, CQConfig.FW.Translate("#0-9_refreshonshow"), CQConfig.FW.Translate("#0-9_refreshonshow_comment"), callOptions, this, "refreshOnShow"));
            _fields.Fields.Add(new CGridFieldCheckbox(2, CQConfig.FW.Translate("#0-9_scrollbars"), CQConfig.FW.Translate("#0-9_scrollbars_comment"), this, "scrollbars"));
            _fields.Fields.Add(myInterval);
        }

        public void OnGridChanged()
        {

        }

        public bool CanAddChilds() { return false; }
        public bool CanDeleteChilds() { return false; }
        public bool CanMoveChilds() { return false; }
        public bool CanDrop(DragDropDestination _destination, CHsBase _item, int _fieldID)
        { return false; }
        public void DropOverGrid(CHsBase _item, int _fieldID) { }
        public CPluginListItem DropOverList(CHsBase _item) { return null; }

        #endregion
    }

    /// <summary>
    /// Pairs a flag, which is what gets saved, with a translation key for display.
    /// </summary>
    public class CCallOption
    {
        public bool value;
        private string name = "";

        public CCallOption(bool _value, string _name)
        {
            value = _value;
            name = _name;
        }

        public override string ToString()
        {
            // Translated at each call, so the shown text follows the current language of the
            // framework.
            return CQConfig.FW.Translate(name);
        }
    }
}
