/*
 * Handler signature for events that carry the clicked atom and the selection.
 */
namespace bradeto.Lib.Controls.PSEControl {
    public delegate void AtomClickEventHandler(object sender, AtomClickEventArgs e);
}
