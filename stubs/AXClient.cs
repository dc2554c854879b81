// Stand-in for the AX client's main window on the stand-in screen: the panes down to the address
// bar's toolbar, a navigation tree, a grid cell and a dropdown item. The real client does not run here.
namespace StandIn
{
    public class AXClient
    {
        public readonly ScreenElement Window, Toolbar, Module, Leaf, Cell, DropdownItem;

        public AXClient()
        {
            Window = new ScreenElement(ScreenElement.Desktop, "Dynamics AX - USMF", "Window", "AxMainFrame");
            var header = new ScreenElement(Window, "WindowHeaderFrame", "Pane");
            var topRow = new ScreenElement(new ScreenElement(header, "", "Pane"), "TopRow", "Pane");
            Toolbar = new ScreenElement(new ScreenElement(topRow, "AddressBarContainer", "Pane"), "", "ToolBar");
            var tree = new ScreenElement(new ScreenElement(Window, "NavigationPane", "Pane"), "Navigation", "Tree");
            Module = new ScreenElement(tree, "Accounts receivable", "TreeItem");
            Leaf = new ScreenElement(new ScreenElement(Module, "Customers", "TreeItem"), "All customers", "TreeItem");
            var row = new ScreenElement(new ScreenElement(Window, "Grid", "Table"), "Row 1", "DataItem");
            Cell = new ScreenElement(row, "Customer account", "Cell") { Value = "US-001" };
            DropdownItem = new ScreenElement(new ScreenElement(Window, "DropDown", "List"), "Open", "ListItem");
        }

        /// <summary>
        /// Takes the window off the desktop again.
        /// </summary>
        public void Close()
        {
            ScreenElement.Desktop.Children.Remove(Window);
        }
    }
}
