// Stand-in for the game's server functions on gifts and payment: exchangeGifts, queryOrder. Gift codes are data the
// operator puts in the app bucket "exchangeCode" (Code, name, Gold, Diamond, SoulStone "id#amount"); uses are kept in
// "exchangeCodeUsed". Billing is never paid here: queryOrder finds only orders a test marked paid with SetPaidOrder
// (app bucket "paidOrders").
using JsonOrg;
using KiiCorp.Cloud.Storage;

namespace GameServer
{
    public static class Shop
    {
        private static readonly string Codes = KiiStore.AppBucket("exchangeCode");
        private static readonly string UsedCodes = KiiStore.AppBucket("exchangeCodeUsed");
        private static readonly string PaidOrders = KiiStore.AppBucket("paidOrders");

        // For tests: the payment service reports the order (the game's cpOrderId) as paid by the account uid
        // (null or empty: by anyone). It can be claimed once.
        public static void SetPaidOrder(string cpOrderId, string uid)
        {
            lock (KiiStore.Gate)
            {
                Record order = ServerData.Find(PaidOrders, "cpOrderId", cpOrderId);
                JsonObject paid = new JsonObject().Put("cpOrderId", cpOrderId).Put("uid", uid ?? "").Put("Claimed", false);
                ServerData.Put(PaidOrders, order == null ? null : order.Id, paid);
            }
        }

        // {userUri, exchangeKey} -> {isSuccess, name, Gold, Diamond, SoulStone}, or {isSuccess: false, error} for an
        // unknown code or one this player has used.
        internal static string ExchangeGifts(string callerId, JsonObject argument)
        {
            string key = argument.GetString("exchangeKey");
            string user = argument.GetString("userUri");
            Record code = ServerData.Find(Codes, "Code", key);
            if (code == null)
            {
                return ServerData.Fail("无效兑换码");
            }
            foreach (Record used in ServerData.All(UsedCodes))
            {
                if (used.Fields.GetString("Code") == key && used.Fields.GetString("UserUri") == user)
                {
                    return ServerData.Fail("该兑换码已经使用过了");
                }
            }
            ServerData.Put(UsedCodes, null, new JsonObject().Put("Code", key).Put("UserUri", user).Put("Time", ServerData.Now()));
            JsonObject gift = code.Fields;
            return new JsonObject()
                .Put("isSuccess", true)
                .Put("name", ServerData.Text(gift, "name", ""))
                .Put("Gold", gift.Has("Gold") ? gift.GetInt("Gold") : 0)
                .Put("Diamond", gift.Has("Diamond") ? gift.GetInt("Diamond") : 0)
                .Put("SoulStone", ServerData.Text(gift, "SoulStone", ""))
                .ToString();
        }

        // {uri, cpOrderId, uid, signature} -> {isSuccess}: true once for an order marked paid (by this uid).
        internal static string QueryOrder(string callerId, JsonObject argument)
        {
            Record order = ServerData.Find(PaidOrders, "cpOrderId", argument.GetString("cpOrderId"));
            string payer = order == null ? "" : order.Fields.GetString("uid");
            if (order == null || payer.Length > 0 && payer != ServerData.Text(argument, "uid", ""))
            {
                return ServerData.Fail("订单未支付");
            }
            if (order.Fields.GetBoolean("Claimed"))
            {
                return ServerData.Fail("订单已领取");
            }
            order.Fields.Put("Claimed", true).Put("UserUri", ServerData.Text(argument, "uri", ""));
            ServerData.Put(PaidOrders, order.Id, order.Fields);
            return ServerData.Success();
        }
    }
}
