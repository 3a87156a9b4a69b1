namespace Horror.Activities
{
    /// <summary>
    /// Extension class for enabling and disabling activities.
    /// </summary>
    public static class ActivityExtensions
    {
        /// <summary>
        /// Sets the visibility of the activity. When the visibility is true, it will call
        /// <see cref="IActivity.Show" />, and when the visibility is false, it will call
        /// <see cref="IActivity.Hide" />.
        /// </summary>
        public static void SetVisibility(this IActivity activity, bool visibility)
        {
            // Both calls run even if the activity already has that state, so neither Show nor Hide
            // should assume a change.
            if (visibility)
                activity.Show();
            else
                activity.Hide();
        }
    }
}
