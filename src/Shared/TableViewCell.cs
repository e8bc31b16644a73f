using Core;

namespace Shared
{
    /// <summary>
    /// A row of a TableViewController, showing one item of its data.
    /// </summary>
    public abstract class TableViewCell<T> : BaseScript
    {
        public abstract void UpdateContent(T itemData);
    }
}
