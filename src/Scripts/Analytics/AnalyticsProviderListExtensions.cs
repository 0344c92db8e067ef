/*
 * Runs one action on each provider in a list, in list order; AnalyticsService uses it to fan every
 * tracking call out to all providers.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Analytics
{
	public static class AnalyticsProviderListExtensions
	{
		public static void Do(this List<IAnalyticsProvider> providers, Action<IAnalyticsProvider> action)
		{
			foreach (var provider in providers)
			{
				// If an action throws, the loop stops and later providers in the list miss that
				// call.
				action(provider);
			}
		}
	}
}
