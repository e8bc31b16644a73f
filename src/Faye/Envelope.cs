/*
 * Bundles one message with its scheduler; the constructor leaves the request promise and the timer
 * null, and being public fields they can be set from outside.
 */
using System;
using System.Collections.Concurrent;
using Faye.Shared;
using Faye.Transport;

namespace Faye
{
	public class Envelope
	{
		public Message                    message;
		public Scheduler                  scheduler;
		public Promise<Transport.Request> request;
		public IDisposable                timer;
		
		public Envelope(Message message, Scheduler scheduler)
		{
			this.message   = message;
			this.scheduler = scheduler;
		}
	}
}
