/*
 * Sells and checks access passes stored as "AccessPass" objects in Parse and keyed by PIN.
 * HasValidAccessPass queries by PIN, converts each row with HydrateAccessPass and looks for a pass
 * that still grants the requested items. RequestNewAccessPass checks its arguments and asks the
 * in-app purchase provider. It saves the pass through DehyrdateAccessPass only when that purchase
 * succeeds. Every field is stored as text: items as a delimited string of integers, and dates in a
 * fixed format that HydrateAccessPass parses back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sphere10.Framework;
using PhoneSwapper.DataObjects;
using Parse;
using System.Threading.Tasks;

namespace PhoneSwapper.Processing
{
    public class DefaultAccessPassManager : IAccessPassManager
    {
        private readonly IInAppPurchaseProvider _inAppPurchaseProvider;
     
        public DefaultAccessPassManager(IInAppPurchaseProvider inAppPurchaseProvider)
        {
            _inAppPurchaseProvider = inAppPurchaseProvider;
        }

        /// <summary>
        /// Several rows may share a PIN, and any one of them is enough: it must not be expired
        /// against the current UTC time, and it must pass ContainsAll for forItems. No matching
        /// rows gives false.
        /// </summary>
        public async Task<bool> HasValidAccessPass(string pin, IEnumerable<SyncronizationItemType> forItems)
        {
            var parseObjects = await (from accessPass in ParseObject.GetQuery("AccessPass")
                                      where accessPass["PIN"] == pin
                                      select accessPass).FindAsync();

            if (parseObjects.Any())
                return parseObjects
                    .Select(HydrateAccessPass)
                    .Any(accessPass => DateTime.UtcNow < accessPass.ExpirationDateUTC && accessPass.AllowedItems.ContainsAll(forItems));
            return false;
        }

        public async Task<bool> RequestNewAccessPass(string pin, IEnumerable<SyncronizationItemType> forItems, DateTime expirationDateUTC)
        {
            if (string.IsNullOrEmpty(pin))
                throw new ArgumentNullException("pin");

            if (forItems == null || !forItems.Any())
                throw new ArgumentException("forItems");

            var accessPass = new AccessPass()
            {
                PIN = pin,
                AllowedItems = forItems.ToArray(),
                ExpirationDateUTC = expirationDateUTC
            };

            // Nothing is saved unless the purchase request returns true; otherwise the method
            // returns false and no pass is created.
            if (await _inAppPurchaseProvider.RequestUserPurchase())
            {
                await DehyrdateAccessPass(accessPass).SaveAsync();
                return true;
            }
            return false;
        }

       
        /// <summary>
        /// Undoes DehyrdateAccessPass. For example, AllowedItems "1, 3" is split on commas into "1"
        /// and " 3", trimmed, parsed to 1 and 3, and cast to SyncronizationItemType. Empty entries
        /// are dropped, so an empty string gives an empty array.
        /// </summary>
        private AccessPass HydrateAccessPass(ParseObject parseObject)
        {
            return new AccessPass()
            {
                PIN = parseObject["PIN"].ToString(),
                AllowedItems = (from x in parseObject["AllowedItems"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                select int.Parse(x.Trim())).Cast<SyncronizationItemType>().ToArray(),
                CreatedDateUTC = DateTime.Parse(parseObject["CreatedDateUTC"].ToString()),
                ExpirationDateUTC = DateTime.Parse(parseObject["ExpirationDateUTC"].ToString())
            };
        }

        /// <summary>
        /// Null AllowedItems are stored as an empty list. Both dates are written as yyyy-MM-dd
        /// HH:mm:ss.fff text, which DateTime.Parse in HydrateAccessPass reads back.
        /// </summary>
        private ParseObject DehyrdateAccessPass(AccessPass accessPass)
        {
            return new ParseObject("AccessPass")
            {
                {"PIN", accessPass.PIN},
                {"AllowedItems", (accessPass.AllowedItems ?? Enumerable.Empty<SyncronizationItemType>()).Cast<int>().Select(x => x.ToString()).ToDelimittedString()},
                {"CreatedDateUTC", string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", accessPass.CreatedDateUTC)},
                {"ExpirationDateUTC", string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", accessPass.ExpirationDateUTC)}
            };
        }
    }

}
