// Stand-in for de.welvavia.config_framework, the framework of the configurator program that loads
// this plug-in. The host is its maker's own and not published: this holds only what the plug-in and
// the example call, so that the plug-in builds and runs.
using System.Collections.Generic;
using System.Xml;

namespace de.welvavia.config_framework
{
    public interface IPlugin
    {
        void Init(string _defaultLang, XmlReader _configXml, CPluginImageManager _pim);
        void LoadFromArray(byte[] _data);
        void SaveToArray(out byte[] _data);
        void GetLinks(ref List<CPluginLink> _lst);
        CPluginListItems GetChilds();
        void OnSelectChild(CPluginListItem _child, CGridFields cfg);
        CPluginListItem CreateChild();
        bool DeleteChild(CPluginListItem _child);
        void OnItemChanged(CHsBase _item, ItemChangedTypes _type);
        bool Validate(ref List<CPluginErrorItem> _lst);
        void Free();
        void MoveChildUp(CPluginListItem _child);
        void MoveChildDown(CPluginListItem _child);
        void OnSelectNode(CGridFields _fields);
        void OnGridChanged();
        bool CanAddChilds();
        bool CanDeleteChilds();
        bool CanMoveChilds();
        bool CanDrop(DragDropDestination _destination, CHsBase _item, int _fieldID);
        void DropOverGrid(CHsBase _item, int _fieldID);
        CPluginListItem DropOverList(CHsBase _item);
    }

    // types that only stand in the plug-in's signatures
    public class CPluginImageManager { }
    public class CPluginLink { }
    public class CPluginListItems { }
    public class CPluginListItem { }
    public class CHsBase { }
    public class CPluginErrorItem { }
    public enum ItemChangedTypes { }
    public enum DragDropDestination { }

    public class CQConfig
    {
        /// <summary>
        /// the framework as the plug-ins reach it
        /// </summary>
        public static readonly CQConfig FW = new CQConfig();

        /// <summary>
        /// the host's language tables are not here: the text key is given back as it is
        /// </summary>
        public string Translate(string _key)
        {
            return _key;
        }
    }

    /// <summary>
    /// the fields that a plug-in shows in the host's property grid
    /// </summary>
    public class CGridFields
    {
        public string HelpTopic = "";
        public List<CGridField> Fields = new List<CGridField>();
    }

    /// <summary>
    /// a field of the grid, bound to a property of an object
    /// </summary>
    public class CGridField
    {
        public int ID;
        public string Name;
        public string Comment;
        public string PropertyName;
        private object _object;

        public CGridField(int _id, string _name, string _comment, object _obj, string _property)
        {
            ID = _id;
            Name = _name;
            Comment = _comment;
            _object = _obj;
            PropertyName = _property;
        }

        public object Value
        {
            get { return _object.GetType().GetProperty(PropertyName).GetValue(_object); }
            set { _object.GetType().GetProperty(PropertyName).SetValue(_object, value); }
        }
    }

    public class CGridFieldStandard : CGridField
    {
        public CGridFieldStandard(int _id, string _name, string _comment, object _obj, string _property)
            : base(_id, _name, _comment, _obj, _property) { }
    }

    public class CGridFieldCheckbox : CGridField
    {
        public CGridFieldCheckbox(int _id, string _name, string _comment, object _obj, string _property)
            : base(_id, _name, _comment, _obj, _property) { }
    }

    public class CGridFieldList : CGridField
    {
        public object[] Items;

        public CGridFieldList(int _id, string _name, string _comment, object[] _items, object _obj, string _property)
            : base(_id, _name, _comment, _obj, _property)
        {
            Items = _items;
        }
    }
}
