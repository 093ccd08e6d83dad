/*
 * Process-wide shutdown event whose handlers are added and removed without locks and raised by one
 * static call.
 */
using System;
using System.Collections.Generic;

namespace WelleTro.ZaldaNix
{
	public class EventCenter
	{
		public delegate void ApplicationShutDownHandler();

		/// <summary>
		/// Combined handler list; null when nothing is subscribed.
		/// </summary>
		private static ApplicationShutDownHandler applicationShutDown;

		public static event ApplicationShutDownHandler ApplicationShutDown
		{
			add
			{
				ApplicationShutDownHandler applicationShutDownHandler = null;
				ApplicationShutDownHandler current = EventCenter.applicationShutDown;
				// Compare-and-swap retry: the combined list is stored only if the field still
				// holds the snapshot, so concurrent adds are not lost.
				do
				{
					applicationShutDownHandler = current;
					current = System.Threading.Interlocked.CompareExchange<ApplicationShutDownHandler>(ref EventCenter.applicationShutDown, (ApplicationShutDownHandler)Delegate.Combine(applicationShutDownHandler, value), current);
				}
				while (current != applicationShutDownHandler);
			}
			remove
			{
				ApplicationShutDownHandler applicationShutDownHandler = null;
				ApplicationShutDownHandler current = EventCenter.applicationShutDown;
				do
				{
					applicationShutDownHandler = current;
					// Same loop for removal; removing the last handler sets the field back to
					// null.
					current = System.Threading.Interlocked.CompareExchange<ApplicationShutDownHandler>(ref EventCenter.applicationShutDown, (ApplicationShutDownHandler)Delegate.Remove(applicationShutDownHandler, value), current);
				}
				while (current != applicationShutDownHandler);
			}
		}

		public static void FireApplicationShutDown()
		{
			// The list is read once, so a handler removed meanwhile cannot leave it null here.
			ApplicationShutDownHandler handler = EventCenter.applicationShutDown;
			if (handler != null)
			{
				// Handlers run in subscription order on the calling thread; one that throws stops
				// the rest.
				handler();
			}
		}
	}
}
