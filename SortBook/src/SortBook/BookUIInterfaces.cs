namespace SortBook
{
    /// <summary>A book UI that shows a name, set by BookUIStyleConstructor.</summary>
    public interface IHasNameBook
    {
        void SetName(string name);
    }

    /// <summary>A book UI that shows a title, set by BookUIStyleConstructor.</summary>
    public interface IHasTitleBook
    {
        void SetTitle(string title);
    }
}
