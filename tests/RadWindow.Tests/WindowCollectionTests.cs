/*
 * Tests that a manager's Windows collection and its Controls stay in step. Adding, inserting,
 * removing and clearing windows changes Controls in the same way, window indexes count only
 * windows, and other controls stay where they are. Further tests cover lookup by ID and index,
 * checks on range arguments, and the default keyboard shortcuts.
 */
using System;
using System.Collections;
using System.Web.UI.WebControls;
using Telerik.WebControls;
using Xunit;

public class WindowCollectionTests
{
    /// <summary>
    /// Adds the windows in the order given, so while only windows are present their window and
    /// control indexes agree.
    /// </summary>
    private static RadWindowManager ManagerWithWindows(params string[] ids)
    {
        RadWindowManager manager = new RadWindowManager();
        foreach (string id in ids)
        {
            manager.Windows.Add(new RadWindow { ID = id });
        }

        return manager;
    }

    [Fact]
    public void AddInsertRemoveAndClearKeepTheManagersControlsInStep()
    {
        RadWindowManager manager = ManagerWithWindows("a", "c");
        RadWindow b = new RadWindow { ID = "b" };
        manager.Windows.Insert(1, b);
        Assert.Same(b, manager.Controls[1]);
        Assert.Equal(3, manager.Controls.Count);

        manager.Windows.Remove(b);
        Assert.False(manager.Controls.Contains(b));
        manager.Windows.RemoveAt(0);
        Assert.Equal("c", manager.Controls[0].ID);
        Assert.Single(manager.Windows);

        manager.Windows.Clear();
        Assert.Empty(manager.Controls);
        Assert.Empty(manager.Windows);
    }

    [Fact]
    public void RemoveAtInsertAndClearTouchOnlyWindowsBesideOtherControlsAndListOnlyWindows()
    {
        RadWindowManager manager = ManagerWithWindows("a", "c");
        Label label = new Label();
        manager.Controls.AddAt(0, label);
        manager.Windows.AddRange(new[] { new RadWindow { ID = "d" } });
        // With the label at control 0, window index 0 is 'a' at control 1. Removing it leaves the
        // label first and 'c' second.
        manager.Windows.RemoveAt(0);
        Assert.Same(label, manager.Controls[0]);
        Assert.Equal("c", manager.Controls[1].ID);

        RadWindow b = new RadWindow { ID = "b" };
        // The windows are now c and d, so window index 1 puts b before d, at control index 2
        // behind the label and c.
        manager.Windows.Insert(1, b);
        Assert.Same(b, manager.Controls[2]);

        manager.Windows.Clear();
        Assert.Same(label, Assert.Single(manager.Controls));
    }

    [Fact]
    public void LookupByWindowIdOrIndexAndNoOtherType()
    {
        RadWindowManager manager = ManagerWithWindows("a", "b");
        RadWindow b = manager.Windows[1];
        Assert.Equal("b", b.ID);
        Assert.Equal(1, manager.Windows.IndexOf(b));
        Assert.Same(b, manager.Windows["b"]);
        Assert.Equal(-1, manager.Windows.IndexOf("none"));
        // An indexer argument that is neither an index nor an ID, here a double, is rejected.
        Assert.Throws<ArgumentException>(() => manager.Windows[1.0]);
    }

    [Fact]
    public void RangeArgumentsAreChecked()
    {
        WindowCollection windows = ManagerWithWindows("a", "b", "c").Windows;
        Assert.Throws<ArgumentOutOfRangeException>(() => windows.RemoveRange(-1, 1));
        Assert.Throws<ArgumentOutOfRangeException>(() => windows.Sort(0, -1, null));
        // Start 2 plus count 2 runs past the three windows, which gives an ArgumentException
        // rather than an out-of-range error.
        Assert.Throws<ArgumentException>(() => windows.Sort(2, 2, null));
        Assert.Throws<ArgumentException>(() => windows.RemoveRange(2, 2));
        windows.RemoveRange(0, 2);
        Assert.Equal("c", windows[0].ID);
    }

    [Fact]
    public void ShortcutsHoldTheThreeDefaultsAndThoseAddedInCode()
    {
        RadWindowManager manager = new RadWindowManager();
        manager.Shortcuts.Add(new WindowShortcut("CloseAll", "CTRL+Q"));
        // The three defaults come first and added shortcuts follow, rendered as a JavaScript array
        // of name and key pairs.
        Assert.Equal("[['FocusNextWindow','CTRL+TAB'],['MinimizeAll','CTRL+F2'],['EscapeActiveWindow','ESC'],['CloseAll','CTRL+Q']]", manager.Shortcuts.ToString());
    }
}
