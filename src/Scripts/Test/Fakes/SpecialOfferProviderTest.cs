/*
 * Fakes the special offers request by splicing two fixed offer objects into one JSON document. It
 * parses the document into SpecialOffersInfo and raises SpecialOffersReceived before returning.
 * The lang argument is ignored, so every call yields the same two offers as fresh objects.
 */
using System;
using Assets.Scripts.Domain;
using Assets.Scripts.Network.DataProviders;

namespace Assets.Scripts.Test.Fakes
{
    public class SpecialOfferProviderTest : ISpecialOfferProvider
    {
        public event EventHandler<SpecialOffersReceivedArgs> SpecialOffersReceived;

        public void GetSpecialOffers(string lang) 
        {
            // Each offer pairs a saleId with an item whose counts list one entry per type, each
            // with a count and a bonusCount, and it also has expires and discount fields. This one
            // gives 200 of type 0 plus a bonus of 18000 of type 1.
            const string item1 = @" 
            {
                'saleId': 'bestfriend_pack',
                'item': {
                    'info': {
                        'id': 'com.allanix.wordclub.offer_4',
                        'level': 0,
                        'priceHC': 0,
                        'priceSC': 0,
                        'meta': {
                            'motto_loc_id': 'specoffer_title_bestfriend_motto',
                            'discount': '80',
                            'ref_price_id': 'com.allanix.wordclub.gems_pack_4',
                            'deep_link': 'fb_page',
                            'title_loc_id': 'specoffer_title_bestfriend',
                            'offer_type': 'gems'
                        }
                    },
                    'counts': [
                    {
                        'type': 0,
                        'count': 200,
                        'bonusCount': 0
                    },
                    {
                        'type': 1,
                        'count': 0,
                        'bonusCount': 18000
                    }
                    ],
                    'priceUSD': 0
                },
                'expires': 6279,
                'discount': 0
            }";
            // The second offer swaps the types, giving 200000 of type 1 plus a bonus of 18 of type
            // 0. Its expires value is ten times the first one's.
            const string item2 = @" 
            {
                'saleId': 'bank_robbery',
                'item': {
                    'info': {
                        'id': 'com.allanix.wordclub.offer_3',
                        'level': 0,
                        'priceHC': 0,
                        'priceSC': 0,
                        'meta': {
                            'motto_loc_id': 'specoffer_title_bank_motto',
                            'discount': '80',
                            'ref_price_id': 'com.allanix.wordclub.gems_pack_4',
                            'deep_link': 'fb_page',
                            'title_loc_id': 'specoffer_title_bank',
                            'offer_type': 'coins'
                        }
                    },
                    'counts': [
                    {
                        'type': 1,
                        'count': 200000,
                        'bonusCount': 0
                    },
                    {
                        'type': 0,
                        'count': 0,
                        'bonusCount': 18
                    }
                    ],
                    'priceUSD': 0
                },
                'expires': 62790,
                'discount': 0
            }";

            // In this interpolated verbatim string the doubled braces produce literal { and } for
            // the outer object. {item1} and {item2} insert the two offer texts, separated by a
            // comma, to form the items array.
            var jsonString = $@"
        {{
            'items': [
            {item1},
            {item2}

            ]
        }}
        ";
            // Deserializes synchronously, so only listeners subscribed before the call receive the
            // result, and they get it within the call.
            OnSpecialOffersReceived(new SpecialOffersReceivedArgs(Newtonsoft.Json.JsonConvert.DeserializeObject<SpecialOffersInfo>(jsonString)));
        }

        /// <summary>
        /// Copying the delegate first keeps a concurrent unsubscribe from nulling it between the
        /// check and the call.
        /// </summary>
        protected virtual void OnSpecialOffersReceived(SpecialOffersReceivedArgs e)
        {
            var handler = SpecialOffersReceived;
            handler?.Invoke(this, e);
        }
    }
}
