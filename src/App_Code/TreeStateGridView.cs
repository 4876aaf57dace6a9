using System.Web.UI;
using System.Web.UI.WebControls;

// Mono's Page hands back control state by the order in which controls ask for it, and the nested
// GridViews of frmAssign ask in another order on a postback than when they were bound, so they would
// take each other's DataKeys and EditIndex. Web.config maps every asp:GridView to this class, which
// keeps its control state inside its view state, which is given back by the control's place in the tree.
public class TreeStateGridView : GridView
{
    protected override object SaveViewState()
    {
        return new Pair(base.SaveControlState(), base.SaveViewState());
    }

    protected override void LoadViewState(object savedState)
    {
        Pair state = (Pair)savedState;
        base.LoadControlState(state.First);
        base.LoadViewState(state.Second);
    }

    protected override object SaveControlState()
    {
        return null;
    }

    protected override void LoadControlState(object savedState)
    {
    }
}
