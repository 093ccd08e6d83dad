namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    using System.Diagnostics;

    public class EventCenter
    {
        /// <summary>
        /// Static, so subscribers stay referenced until they unsubscribe.
        /// </summary>
        public static event EventMessageHandler EventMessage;

        #region PUBLIC METHODS

        /// <summary>
        /// Fires the event message to all registered handlers.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="type">The type.</param>
        public static void FireEventMessage(
            string message,
            EventLogEntryType type)
        {
            // With no subscribers the message is dropped. Handlers run synchronously on the
            // caller's thread, and an exception from one stops the rest.
            if (EventMessage != null)
            {
                EventMessage(message, type);
            }
        }
        #endregion

        // The event delegate.
        public delegate void EventMessageHandler(
            string message,
            EventLogEntryType type);
    }
}
