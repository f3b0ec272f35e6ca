// Stand-in for the Redemption library and the MAPI store under it, which can't be had here.
// A mailbox file is kept as XML (the README gives the format); this stand-in reads and writes
// it for real, with only the members that the program calls. A change is written at once.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Redemption
{
    public enum TxStoreKind
    {
        skPstAnsi,
        skPstUnicode
    }

    public class RDOSession
    {
        private readonly RDOStores stores = new RDOStores();

        public RDOStores Stores
        {
            get { return stores; }
        }

        /// <summary>There is no profile to log on to; the stores need nothing from it.</summary>
        public void Logon(object profileName, object password, object showDialog, object newSession, object parentWindowHandle, object noMailbox)
        {
        }

        /// <summary>Nothing to release: a store reads its file whole and keeps no handle open.</summary>
        public void Logoff()
        {
        }
    }

    public class RDOSessionClass : RDOSession
    {
    }

    public class RDOStores
    {
        /// <summary>
        /// Opens the file, or creates an empty store there when it is missing: format 3 makes an
        /// ANSI store, any other a Unicode one; an empty display name takes the file's name.
        /// </summary>
        public RDOPstStore AddPSTStore(string path, int format, string displayName)
        {
            XDocument document;
            if (File.Exists(path))
            {
                document = XDocument.Load(path);
            }
            else
            {
                TxStoreKind kind = format == 3 ? TxStoreKind.skPstAnsi : TxStoreKind.skPstUnicode;
                string name = string.IsNullOrEmpty(displayName) ? Path.GetFileName(path) : displayName;
                document = new XDocument(new XElement("store", new XAttribute("kind", kind), new XAttribute("name", name)));
                document.Save(path);
            }
            return new RDOPstStore(path, document);
        }
    }

    public class RDOPstStore
    {
        private readonly string path;
        private readonly XDocument document;

        internal RDOPstStore(string path, XDocument document)
        {
            this.path = path;
            this.document = document;
        }

        public string Name
        {
            get { return (string)document.Root.Attribute("name") ?? Path.GetFileName(path); }
        }

        public TxStoreKind StoreKind
        {
            get { return (TxStoreKind)Enum.Parse(typeof(TxStoreKind), (string)document.Root.Attribute("kind")); }
        }

        public RDOFolder IPMRootFolder
        {
            get { return new RDOFolder(this, document.Root); }
        }

        internal void Save()
        {
            document.Save(path);
        }
    }

    public class RDOFolder
    {
        internal readonly RDOPstStore Store;
        internal readonly XElement Element;

        internal RDOFolder(RDOPstStore store, XElement element)
        {
            Store = store;
            Element = element;
        }

        public string Name
        {
            get { return (string)Element.Attribute("name") ?? string.Empty; }
        }

        public RDOFolders Folders
        {
            get { return new RDOFolders(this); }
        }

        public RDOItems Items
        {
            get { return new RDOItems(this); }
        }
    }

    public class RDOFolders : IEnumerable
    {
        private readonly RDOFolder parent;

        internal RDOFolders(RDOFolder parent)
        {
            this.parent = parent;
        }

        public int Count
        {
            get { return ToList().Count; }
        }

        public RDOFolder Add(string name)
        {
            XElement element = new XElement("folder", new XAttribute("name", name));
            parent.Element.Add(element);
            parent.Store.Save();
            return new RDOFolder(parent.Store, element);
        }

        public IEnumerator GetEnumerator()
        {
            return ToList().GetEnumerator();
        }

        private ArrayList ToList()
        {
            ArrayList folders = new ArrayList();
            foreach (XElement element in parent.Element.Elements("folder")) folders.Add(new RDOFolder(parent.Store, element));
            return folders;
        }
    }

    public class RDOItems : IEnumerable
    {
        private readonly RDOFolder parent;

        internal RDOItems(RDOFolder parent)
        {
            this.parent = parent;
        }

        public int Count
        {
            get { return ToList().Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return ToList().GetEnumerator();
        }

        private ArrayList ToList()
        {
            ArrayList items = new ArrayList();
            foreach (XElement element in parent.Element.Elements("item")) items.Add(new RDOMail(element));
            return items;
        }
    }

    public class RDOMail
    {
        private readonly XElement element;

        internal RDOMail(XElement element)
        {
            this.element = element;
        }

        public string Subject
        {
            get { return (string)element.Attribute("subject") ?? string.Empty; }
        }

        public string SenderName
        {
            get { return (string)element.Attribute("sender") ?? string.Empty; }
        }

        /// <summary>The item's size in bytes.</summary>
        public int Size
        {
            get { return (int?)element.Attribute("size") ?? 0; }
        }

        public DateTime ReceivedTime
        {
            get { return DateTime.Parse((string)element.Attribute("received") ?? "0001-01-01T00:00:00", CultureInfo.InvariantCulture); }
        }

        /// <summary>Copies the item into the folder, which may be in another store, and saves that store.</summary>
        public void CopyTo(RDOFolder folder)
        {
            folder.Element.Add(new XElement(element));
            folder.Store.Save();
        }
    }
}
