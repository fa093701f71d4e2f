// Stand-in for Office's Microsoft.Office.Core (office.dll): the dock enum members that the task panes use.
namespace Microsoft.Office.Core
{
    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionLeft = 0,
        msoCTPDockPositionRight = 2
    }

    public enum MsoCTPDockPositionRestrict
    {
        msoCTPDockPositionRestrictNoChange = 1
    }
}
