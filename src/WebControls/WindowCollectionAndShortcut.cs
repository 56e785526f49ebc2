/*
 * Collections and enums for the window manager: a window list tied to its owning manager, a
 * type-checked list of keyboard shortcuts, and the behavior and minimize-mode values.
 * WindowCollection keeps its list in step with the manager's child controls in Add, Insert,
 * Remove, RemoveAt and Clear, while its other members read or change only the list. Shortcuts
 * serialize in two ways. WriteTo produces XML elements that FromXml reads back, and ToString
 * produces a JavaScript array literal that the manager puts into its init script.
 */
using System;
using System.Collections;
using System.Text;
using System.Web.UI;
using System.Xml;

namespace Telerik.WebControls
{
    public class WindowCollection : CollectionBase
    {
        /// <summary>
        /// Owner whose Controls the add and remove methods update together with the list.
        /// </summary>
        private RadWindowManager _ParentManager;
        public WindowCollection(RadWindowManager oManager)
        {
            this._ParentManager = oManager;
        }

        /// <summary>
        /// Adds a new window to the list only, not to the manager's controls, and returns its list
        /// index.
        /// </summary>
        internal virtual int AddNew()
        {
            RadWindow window = new RadWindow();
            return this.List.Add(window);
        }

        /// <summary>
        /// The control is added first, then the list entry; the returned index is the list
        /// position.
        /// </summary>
        public virtual int Add(RadWindow inputItem)
        {
            this._ParentManager.Controls.Add(inputItem);
            return this.List.Add(inputItem);
        }

        /// <summary>
        /// Turns a window, an ID string or an integer into a list index. A window is found by the
        /// list's equality search. A string matches the first window whose ID equals it exactly, or
        /// gives -1. An integer comes back unchanged with no range check. Anything else, null
        /// included, throws ArgumentException.
        /// </summary>
        public virtual int IndexOf(object inputItem)
        {
            if (inputItem is RadWindow)
            {
                return this.List.IndexOf(inputItem);
            }

            if (inputItem is string)
            {
                for (int i = 0; i < this.List.Count; i++)
                {
                    if (((RadWindow)this.List[i]).ID == Convert.ToString(inputItem))
                    {
                        return i;
                    }
                }

                return -1;
            }

            if (inputItem is int)
            {
                return (int)inputItem;
            }

            throw new ArgumentException(Telerik.RadWindowUtils.ExceptionString.CollectionIndexTypeException);
        }

        public virtual void Insert(int insertIndex, RadWindow inputItem)
        {
            // The list checks the index; the control goes before the window that follows it in the
            // list, or last when that one is not among the manager's controls.
            this.List.Insert(insertIndex, inputItem);
            // Example: list [A,B] with Insert(1,C) becomes [A,C,B]. B now follows C, so C is added
            // at B's control index and ends up just before it.
            int controlIndex = insertIndex + 1 < this.List.Count ? this._ParentManager.Controls.IndexOf((RadWindow)this.List[insertIndex + 1]) : -1;
            this._ParentManager.Controls.AddAt(controlIndex < 0 ? this._ParentManager.Controls.Count : controlIndex, inputItem);
        }

        public virtual void Remove(RadWindow inputItem)
        {
            // The control is detached first; the list's Remove then throws ArgumentException if
            // the window is not in the collection.
            this._ParentManager.Controls.Remove(inputItem);
            this.List.Remove(inputItem);
        }

        /// <summary>
        /// Hides CollectionBase.RemoveAt, so a call made through a CollectionBase reference skips
        /// the control removal. An out-of-range index throws while the window is being read, before
        /// anything changes.
        /// </summary>
        public new void RemoveAt(int index)
        {
            this._ParentManager.Controls.Remove((RadWindow)this.List[index]);
            this.List.RemoveAt(index);
        }

        /// <summary>
        /// Also hides the base member: the controls are detached first, then the list is emptied.
        /// </summary>
        public new void Clear()
        {
            foreach (RadWindow window in this.List)
            {
                this._ParentManager.Controls.Remove(window);
            }

            this.List.Clear();
        }

        public virtual bool Contains(RadWindow inputItem)
        {
            return this.List.Contains(inputItem);
        }

        public virtual void CopyTo(RadWindow[] inputArray, int startCopyIndex)
        {
            this.List.CopyTo(inputArray, startCopyIndex);
        }

        public virtual void CopyTo(RadWindow[] inputArray)
        {
            this.List.CopyTo(inputArray, 0);
        }

        /// <summary>
        /// Shallow copy: a new ArrayList holding the same window objects.
        /// </summary>
        public virtual ArrayList CloneInner()
        {
            return (ArrayList)this.InnerList.Clone();
        }

        /// <summary>
        /// New collection with the same owner and the same windows; the manager's controls are left
        /// as they are.
        /// </summary>
        public virtual WindowCollection Clone()
        {
            WindowCollection clone = new WindowCollection(this._ParentManager);
            clone.InnerList.AddRange(this.InnerList);
            return clone;
        }

        public virtual void Reverse()
        {
            this.InnerList.Reverse();
        }

        public virtual RadWindow[] ToArray()
        {
            return (RadWindow[])this.InnerList.ToArray(typeof(RadWindow));
        }

        /// <summary>
        /// Checks the arguments before removing anything: with Count 4, RemoveRange(2, 3) throws
        /// because 2 + 3 &gt; 4. Removal repeats at startIndex because each removal shifts the next
        /// item down, so [A,B,C,D] with RemoveRange(1, 2) removes B, then C, leaving [A,D]. Only
        /// the list changes, not the manager's controls.
        /// </summary>
        public virtual void RemoveRange(int startIndex, int itemCount)
        {
            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("index", startIndex, Telerik.RadWindowUtils.ExceptionString.IndexOutOfRangeMessage);
            }

            if (itemCount < 0)
            {
                throw new ArgumentOutOfRangeException("count", itemCount, Telerik.RadWindowUtils.ExceptionString.IndexOutOfRangeMessage);
            }

            if (startIndex + itemCount > this.List.Count)
            {
                throw new ArgumentException(Telerik.RadWindowUtils.ExceptionString.InvalidRangeMessage);
            }

            if (itemCount == 0)
            {
                return;
            }

            for (int i = 0; i < itemCount; i++)
            {
                this.List.RemoveAt(startIndex);
            }
        }

        /// <summary>
        /// Null throws and an empty array does nothing. The windows are added to the list only, not
        /// to the manager's controls.
        /// </summary>
        public virtual void AddRange(RadWindow[] inputItems)
        {
            if (inputItems == null)
            {
                throw new ArgumentNullException(Telerik.RadWindowUtils.ExceptionString.NullObjectMessage);
            }

            if (inputItems.Length == 0)
            {
                return;
            }

            for (int i = 0; i < inputItems.Length; i++)
            {
                this.List.Add(inputItems[i]);
            }
        }

        /// <summary>
        /// Uses the windows' own comparison, so ArrayList.Sort throws InvalidOperationException
        /// unless they can be compared. Only the list is reordered; the controls keep their order.
        /// </summary>
        public virtual void Sort()
        {
            this.InnerList.Sort();
        }

        public virtual void Sort(IComparer itemComparer)
        {
            this.InnerList.Sort(itemComparer);
        }

        /// <summary>
        /// Same range checks as RemoveRange. A range of zero or one item is already in order, so
        /// the method returns early.
        /// </summary>
        public virtual void Sort(int startIndex, int itemCount, IComparer itemComparer)
        {
            if (startIndex < 0)
            {
                throw new ArgumentOutOfRangeException("index", startIndex, Telerik.RadWindowUtils.ExceptionString.IndexOutOfRangeMessage);
            }

            if (itemCount < 0)
            {
                throw new ArgumentOutOfRangeException("count", itemCount, Telerik.RadWindowUtils.ExceptionString.IndexOutOfRangeMessage);
            }

            if (startIndex + itemCount > this.Count)
            {
                throw new ArgumentException(Telerik.RadWindowUtils.ExceptionString.InvalidRangeMessage);
            }

            if (itemCount <= 1)
            {
                return;
            }

            this.InnerList.Sort(startIndex, itemCount, itemComparer);
        }

        /// <summary>
        /// The index comes from IndexOf, so an unknown ID gives -1 and the list access throws
        /// ArgumentOutOfRangeException, as an out-of-range integer does. The setter replaces only
        /// the list entry; the manager's controls keep the old window.
        /// </summary>
        public virtual RadWindow this[object obj]
        {
            get
            {
                return (RadWindow)this.List[this.IndexOf(obj)];
            }

            set
            {
                this.List[this.IndexOf(obj)] = value;
            }
        }
    }

    [Serializable]
    public class WindowShortcutCollection : CollectionBase
    {
        public WindowShortcutCollection()
        {
        }

        public WindowShortcutCollection(WindowShortcutCollection coll)
        {
            // Copies the references straight into the inner list, skipping OnValidate; a null
            // argument throws.
            this.InnerList.AddRange(coll);
        }

        public WindowShortcut this[int index]
        {
            get
            {
                return (WindowShortcut)this.List[index];
            }

            set
            {
                this.List[index] = value;
            }
        }

        public virtual void Add(WindowShortcut windowShortcut)
        {
            this.List.Add(windowShortcut);
        }

        public virtual void Remove(WindowShortcut windowShortcut)
        {
            this.List.Remove(windowShortcut);
        }

        public bool Contains(WindowShortcut windowShortcut)
        {
            return this.List.Contains(windowShortcut);
        }

        public int IndexOf(WindowShortcut windowShortcut)
        {
            return this.List.IndexOf(windowShortcut);
        }

        /// <summary>
        /// The base check throws ArgumentNullException for null, and any other value that is not a
        /// WindowShortcut is rejected here.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is WindowShortcut))
            {
                throw new ArgumentException("Collection only supports WindowShortcut objects.");
            }
        }

        internal void WriteTo(XmlWriter writer)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].WriteTo(writer);
            }
        }

        /// <summary>
        /// Array literal for the client script, such as
        /// "[['FocusNextWindow','CTRL+TAB'],['MinimizeAll','CTRL+F2']]"; an empty list gives "[]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");
            for (int i = 0; i < this.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(",");
                }

                builder.Append(this[i].ToString());
            }

            builder.Append("]");
            return builder.ToString();
        }
    }

    public class WindowShortcut
    {
        public string CommandName { get; set; } = string.Empty;
        public string Shortcut { get; set; } = string.Empty;

        public WindowShortcut()
        {
        }

        public WindowShortcut(string commandName, string shortcut)
        {
            this.CommandName = commandName;
            this.Shortcut = shortcut;
        }

        /// <summary>
        /// Writes a parameter element with commandName and shortcut attributes, the form FromXml
        /// reads back.
        /// </summary>
        internal void WriteTo(XmlWriter writer)
        {
            writer.WriteStartElement("parameter");
            writer.WriteAttributeString("commandName", this.CommandName);
            writer.WriteAttributeString("shortcut", this.Shortcut);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The values are placed as they are between single quotes, as in
        /// ['MinimizeAll','CTRL+F2'].
        /// </summary>
        public override string ToString()
        {
            return string.Format("['{0}','{1}']", this.CommandName, this.Shortcut);
        }

        /// <summary>
        /// Reads the two attributes by name, ignoring case, and ignores all others. A missing
        /// attribute leaves its property empty, and the element's name is not checked.
        /// </summary>
        internal static WindowShortcut FromXml(XmlNode node)
        {
            WindowShortcut shortcut = new WindowShortcut();
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                XmlAttribute attribute = node.Attributes[i];
                switch (attribute.Name.ToLower())
                {
                    case "commandname":
                        shortcut.CommandName = attribute.Value;
                        break;
                    case "shortcut":
                        shortcut.Shortcut = attribute.Value;
                        break;
                }
            }

            return shortcut;
        }
    }

    /// <summary>
    /// Bit flags that combine with |. InitScript sends the value as an int: Resize | Close is 5,
    /// and Default, which sets all seven bits, is 127.
    /// </summary>
    [Serializable, Flags()]
    public enum RadWindowBehaviorFlags
    {
        None = 0,
        Resize = 1,
        Minimize = 2,
        Close = 4,
        Pin = 8,
        Maximize = 16,
        Move = 32,
        Reload = 64,
        Default = Resize | Minimize | Close | Pin | Maximize | Move | Reload,
    }

    /// <summary>
    /// Sent to the client as an int; Default equals SameLocation, which is 1.
    /// </summary>
    public enum RadWindowMinimizeModes
    {
        SameLocation = 1,
        MinimizeZone = 2,
        Default = SameLocation,
    }
}
