// Stand-in for the AWS Mobile Analytics events (SDK not available here): an event type with attributes and metrics.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public interface IEvent
    {
        string EventType { get; }
    }

    public class CustomEvent : IEvent
    {
        private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();
        private readonly Dictionary<string, double> _metrics = new Dictionary<string, double>();

        public CustomEvent(string eventType)
        {
            EventType = eventType;
        }

        public string EventType { get; }

        public IReadOnlyDictionary<string, string> Attributes => _attributes;

        public IReadOnlyDictionary<string, double> Metrics => _metrics;

        public void AddAttribute(string name, string value)
        {
            _attributes[name] = value;
        }

        public void AddMetric(string name, double value)
        {
            _metrics[name] = value;
        }

        public override string ToString()
        {
            var parts = _attributes.Select(a => a.Key + "=" + a.Value)
                .Concat(_metrics.Select(m => m.Key + "=" + m.Value.ToString(CultureInfo.InvariantCulture)));
            return EventType + " {" + string.Join(", ", parts) + "}";
        }
    }

    /// <summary>
    /// A purchase event; its fields are set after construction and shown with the event.
    /// </summary>
    public class MonetizationEvent : CustomEvent
    {
        /// <summary>
        /// Records under "monetization_purchase" here, unlike the AWS SDK's MonetizationEvent,
        /// whose type is "_monetization.purchase".
        /// </summary>
        public MonetizationEvent() : base("monetization_purchase")
        {
        }

        public string Currency { get; set; }

        public double? ItemPrice { get; set; }

        public string ItemPriceFormatted { get; set; }

        public string ProductId { get; set; }

        public int? Quantity { get; set; }

        public string Store { get; set; }

        public string TransactionId { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0} {{store={1}, transactionId={2}, productId={3}, quantity={4}, itemPrice={5}, currency={6}, itemPriceFormatted={7}}}",
                EventType, Store, TransactionId, ProductId, Quantity, ItemPrice, Currency, ItemPriceFormatted);
        }
    }
}
