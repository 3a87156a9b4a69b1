using System.Collections.Generic;

namespace Rise.Interactions.Displaying
{
    /// <summary>
    /// Interface for a tracker that will track displays (hide or show).
    /// </summary>
    public interface IInteractionDisplayTracker
    {
        /// <summary>
        /// Displays currently inside the tracker's range, in the order they were found.
        /// </summary>
        IEnumerable<IInteractionDisplay> DetectedDisplays { get; }
    }
}
