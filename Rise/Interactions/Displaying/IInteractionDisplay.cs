namespace Rise.Interactions.Displaying
{
    /// <summary>
    /// Interface for displays that are used in interaction displayer.
    /// </summary>
    public interface IInteractionDisplay
    {
        bool IsShown { get; }

        /// <summary>
        /// Passing true shows the display and false hides it.
        /// </summary>
        void SetVisibility(bool show);
    }
}
