/*
 * These tests feed the APSDK callback methods the strings the native side would send and check
 * what each static event receives. Each test attaches a handler to a static event and detaches it
 * in finally, so no handler is left to fire in a later test. A test sends two messages, a full one
 * and a short or broken one, and the second assertion fixes the defaults the parser must give.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElvoTro;
using UnityEngine;
using Xunit;

namespace SortBook.Tests
{
    /// <summary>The SDK's native side answers by messages to the APSDKServiceDelegate object that APSDK.init creates.</summary>
    public class APSDKCallbackTests : World
    {
        readonly APSDK sdk;

        /// <summary>
        /// xUnit builds a new instance for every test, so init runs again before each one and the
        /// component is looked up again by its object name.
        /// </summary>
        public APSDKCallbackTests()
        {
            APSDK.init("app1-chan7");
            sdk = GameObject.Find("APSDKServiceDelegate").GetComponent<APSDK>();
        }

        static string Base64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void PayFailedRaisesTheOrderProductCodeAndReason()
        {
            var got = new List<(string, string, int, string)>();
            Action<string, string, int, string> handler = (o, i, c, r) => got.Add((o, i, c, r));
            APSDK.PayFailed += handler;
            try
            {
                // The fields are split on '#': order, product, numeric code and reason. The short
                // message below carries only the order, so the test expects a null product, -1 as
                // the code and an empty reason.
                sdk.csPayFailed("order1#iap2#45#card declined");
                sdk.csPayFailed("order2");
            }
            finally { APSDK.PayFailed -= handler; }
            Assert.Equal(("order1", "iap2", 45, "card declined"), got[0]);
            Assert.Equal(("order2", null, -1, ""), got[1]);
        }

        [Fact]
        public void ProductListIsParsedFromBase64Json()
        {
            var lists = new List<List<APIAP>>();
            Action<List<APIAP>> handler = lists.Add;
            APSDK.IAPLoadSuccess += handler;
            try
            {
                // The first price is a padded string and the second is a bare number, and both
                // must come out as the ints 600 and 100.
                sdk.csIAPListLoadSuccess(Base64("{\"iap_list\":[{\"id\":\"noads\",\"channelIAPID\":\"c1\",\"productName\":\"No ads\",\"price\":\" 600 \"},"
                                                + "{\"id\":\"gold\",\"channelIAPID\":\"c2\",\"productName\":\"Gold\",\"price\":100}]}"));
                // Input that is not Base64 must still raise the event, with an empty list, and not
                // throw.
                sdk.csIAPListLoadSuccess("not base64!");
            }
            finally { APSDK.IAPLoadSuccess -= handler; }
            Assert.Equal(2, lists[0].Count);
            Assert.Equal(("noads", "c1", "No ads", 600), (lists[0][0].iapID, lists[0][0].channelIAPID, lists[0][0].productName, lists[0][0].price));
            Assert.Equal(("gold", 100), (lists[0][1].iapID, lists[0][1].price));
            Assert.Empty(lists[1]);
        }

        [Fact]
        public void RedeemSuccessGivesTheCodeTheJsonAndItsParsedTree()
        {
            var got = new List<(string code, string json, Dictionary<string, object> tree)>();
            Action<string, string, Dictionary<string, object>> handler = (c, j, d) => got.Add((c, j, d));
            APSDK.RedeemSuccess += handler;
            try
            {
                string json = "{\"gift\":\"coins\",\"amount\":500,\"items\":[1,\"two\"],\"vip\":true}";
                // The redeem code comes first, then '#' and the Base64 of the JSON, so each nested
                // value shows up in the parsed tree.
                sdk.csRedeemCodeSuccess("CODE42#" + Base64(json));
                sdk.csRedeemCodeSuccess("CODE43");
            }
            finally { APSDK.RedeemSuccess -= handler; }
            Assert.Equal("CODE42", got[0].code);
            Assert.Equal("coins", got[0].tree["gift"]);
            // The number is compared through ToString, so the test does not fix which numeric type
            // the parser gives.
            Assert.Equal("500", got[0].tree["amount"].ToString());
            Assert.Equal(new List<object> { 1, "two" }, (List<object>)got[0].tree["items"]);
            Assert.Equal(true, got[0].tree["vip"]);
            // A message with no '#' part gives the code alone, with a null JSON string and a null
            // tree.
            Assert.Equal(("CODE43", (string)null, (Dictionary<string, object>)null), got[1]);
        }
    }
}
