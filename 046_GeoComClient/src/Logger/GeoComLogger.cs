/*
 * Forwards error and info messages to an NLogLoader, which is created only when
 * NLogLoader.CanLoadNLog allows it; otherwise each logging call returns without doing anything.
 */
using Logger.Loader;
using System;
using System.Runtime.CompilerServices;

namespace Logger
{
	internal class GeoComLogger : ILogger
	{
		private const string LoggerTemplateName = "<unreadable>";

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GeoComLogger()
		{
			if (NLogLoader.CanLoadNLog())
			{
				this._nLogLoader = new NLogLoader(LoggerTemplateName);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Error(string message)
		{
			if (this._nLogLoader == null)
			{
				return;
			}
			this._nLogLoader.Error(message);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Error(Exception exception)
		{
			if (this._nLogLoader == null)
			{
				return;
			}
			this._nLogLoader.Error(exception);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Info(string message)
		{
			if (this._nLogLoader == null)
			{
				return;
			}
			this._nLogLoader.Info(message);
		}

		/// <summary>
		/// Null when NLog could not be loaded; each method checks it before forwarding.
		/// </summary>
		private readonly NLogLoader _nLogLoader;
	}
}
