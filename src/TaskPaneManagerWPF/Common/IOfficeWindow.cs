namespace Telbeno.Zalsatia.Common
{
    /// <summary>
    /// the Office window that a task pane's view belongs to
    /// </summary>
    public interface IOfficeWindow
    {
    }
}
