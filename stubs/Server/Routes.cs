// Stand-in for the game's server: the routes the scripts call (shared/routes.md), answered from the Store.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StubServer
{
    using Row = Dictionary<string, object>;
    using Fields = Dictionary<string, string>;

    static class Routes
    {
        static Store St => Server.Store;
        static string Ticks => DateTime.Now.Ticks.ToString();
        static readonly Random random = new Random();

        static string V(this Fields d, string key) => d.TryGetValue(key, out var v) && v != null ? v : "";
        static int N(this Fields d, string key) => (int)Store.Num(d.V(key));

        static Row Ok(params object[] pairs)
        {
            var r = new Row { ["success"] = true };
            for (int i = 0; i + 1 < pairs.Length; i += 2) r[(string)pairs[i]] = pairs[i + 1];
            return r;
        }

        static Row Fail(string error = null)
        {
            var r = new Row { ["success"] = false };
            if (error != null) r["error"] = error;
            return r;
        }

        static Row User(Fields d) => St.Find("ek_users", "id", d.N("userid"));

        // randomid is all digits: the scripts put it unquoted into their SQL.
        static Row NewUser(string regdate)
        {
            var u = St.Add("ek_users", Store.New("ek_users", "randomid", "10" + random.Next(10000000, 100000000),
                "isguest", 1, "regclientdate", regdate, "regserverdate", Ticks));
            Activity(u);
            return u;
        }

        static Row Activity(Row u) => St.Find("ek_user_activity", "userid", u["id"])
            ?? St.Add("ek_user_activity", Store.New("ek_user_activity", "userid", u["id"], "clientdate", Ticks, "serverdate", Ticks));

        // The reply of login and builduser.
        static Row Account(Row u)
        {
            object id = u["id"];
            return Ok("userid", id, "randomid", Store.S(u, "randomid"), "data", Activity(u), "udata", u,
                "purchasedata", St.Where("ek_user_purchase", "userid", id), "lessondata", St.Where("ek_user_lesson", "userid", id),
                "lessonskilldata", St.Where("ek_user_lesson_skill", "userid", id), "productdata", St.Where("ek_user_product", "userid", id),
                "assignmentdata", St.Where("ek_user_assignment", "userid", id),
                "name", Store.S(u, "username"), "job", Store.S(u, "job"));
        }

        static Row Record(string table, Fields d) => St.Add(table, d.ToDictionary(kv => kv.Key, kv => (object)kv.Value));

        static void AddAll(string table, string json, int userid = 0)
        {
            foreach (var row in Store.Rows(json))
            {
                if (userid != 0) row["userid"] = userid;
                row["serverdate"] = Ticks;
                St.Add(table, row);
            }
        }

        // Client rows of per-user tables (pushdata, checklessonpush): replace the stored ones.
        static void Push(string table, string json, int userid)
        {
            foreach (var row in Store.Rows(json))
            {
                if (userid != 0) row["userid"] = userid;
                St.Upsert(table, row);
            }
        }

        static Row UserLesson(Fields d) => St.Find("ek_user_lesson", "userid", d.N("userid"), "lessonid", d.N("lessonid"))
            ?? St.Add("ek_user_lesson", Store.New("ek_user_lesson", "userid", d.N("userid"), "lessonid", d.N("lessonid"),
                "categoryid", d.N("categoryid"), "categorypath", d.V("categorypath"), "begindate", d.V("date"),
                "clientdate", d.V("date"), "serverdate", Ticks));

        // Sets `rowname` = `value` on a row, found or made with the given key pairs.
        static Row SetOn(string table, string rowname, string value, params object[] key)
        {
            var r = St.Find(table, key) ?? St.Add(table, Store.New(table, key));
            Store.Set(r, rowname, value);
            return r;
        }

        static List<Row> Members(object channelid) => St.Where("ek_user_channels", "channelid", channelid)
            .Select(c => St.Find("ek_users", "id", c["userid"])).Where(u => u != null).ToList();

        public static readonly Dictionary<string, Func<Fields, Row>> Map = new Dictionary<string, Func<Fields, Row>>(StringComparer.OrdinalIgnoreCase)
        {
            ["register/checkuser"] = d =>
            {
                var u = NewUser(d.V("regclientdate"));
                return Ok("userid", u["id"], "datavalue", u["randomid"], "udata", Activity(u));
            },
            ["register/sendMessageCode"] = d =>
            {
                string code = random.Next(1000, 1000000).ToString();
                St.Codes[d.V("phone")] = code;
                return Ok("code", code);
            },
            ["register/builduser"] = d =>
            {
                string phone = d.V("phone");
                if (phone == "") return Fail();
                var u = St.Find("ek_users", "phone", phone);
                if (u == null)
                {
                    u = User(d);
                    if (u == null || Store.S(u, "phone") != "") u = NewUser(d.V("regclientdate"));
                    u["phone"] = phone;
                    u["isguest"] = 0;
                }
                return Account(u);
            },
            ["register/login"] = d =>
            {
                string p = d.V("phone");
                var u = p == "" ? null : St.Table("ek_users").FirstOrDefault(r => Store.S(r, "phone") == p || Store.S(r, "email") == p);
                if (u == null) return Fail("400");
                return Store.S(u, "password") == d.V("password") ? Account(u) : Fail("401");
            },
            ["register/resetpassword"] = d =>
            {
                var u = d.V("phone") == "" ? null : St.Find("ek_users", "phone", d.V("phone"));
                if (u == null) return Fail("400");
                u["password"] = d.V("password");
                return Ok();
            },
            ["register/updatepassword"] = d => SetUser(d, "password", d.V("password")),
            ["register/setemail"] = d => SetUser(d, "email", d.V("email")),
            ["register/updateuser"] = d => SetUser(d, d.V("rowname"), d.V("value")),
            ["register/updateface"] = d => SetUser(d, "photo", d.V("face")),

            ["app/getleaderboard"] = d =>
            {
                var acts = St.Table("ek_user_activity").OrderByDescending(a => Store.D(a, "studyscore"))
                    .ThenByDescending(a => Store.I(a, "coin")).Take(50).ToList();
                var users = acts.Select(a => St.Find("ek_users", "id", a["userid"])).Where(u => u != null).ToList();
                return Ok("data", users, "lessondata", acts);
            },
            ["app/getuserproduct"] = d => Ok("data", St.Where("ek_user_product", "userid", d.N("userid"))),
            ["app/appreview"] = d => { Record("ek_app_review", d); return Ok(); },
            ["app/putlessonwrongfeedback"] = d => { AddAll("ek_lesson_wrong_feedback", d.V("feedback")); return Ok(); },
            ["app/updatetoolsearch"] = d => { AddAll("ek_system_search", d.V("search"), d.N("userid")); return Ok(); },
            ["app/pushdata"] = d =>
            {
                foreach (string t in d.V("tables").Split('|', StringSplitOptions.RemoveEmptyEntries)) Push(t, d.V(t), d.N("userid"));
                return Ok();
            },

            ["ask/getlessonask"] = d => Ok("data", St.Table("ek_system_lesson_ask").OrderByDescending(a => Store.I(a, "id"))
                .Skip(d.N("page") * 20).Take(20).ToList()),
            ["ask/putlessonask"] = d =>
            {
                foreach (var ask in Store.Rows(d.V("lessonask")))
                {
                    ask["serverdate"] = Ticks;
                    if (d.V("type") == "2") St.Upsert("ek_system_lesson_ask", ask, true);
                    else { ask["userid"] = d.N("userid"); ask["builddate"] = Ticks; St.Add("ek_system_lesson_ask", ask); }
                }
                return Ok();
            },
            ["ask/putlessondashang"] = d =>
            {
                foreach (var ask in Store.Rows(d.V("lessonask"))) St.Upsert("ek_system_lesson_ask", ask, true);
                foreach (var sent in Store.Rows(d.V("lessonanswer")))
                {
                    // The question's reward goes to the rewarded answer's writer.
                    var answer = St.Upsert("ek_system_lesson_answer", sent, true);
                    var act = St.Find("ek_user_activity", "userid", answer["userid"]);
                    if (act != null) act["diamond"] = Store.I(act, "diamond") + Store.I(St.Find("ek_system_lesson_ask", "id", answer["askid"]), "gif1");
                }
                return Ok();
            },
            ["ask/getlessonanswer"] = d => Ok("data", St.Where("ek_system_lesson_answer", "askid", d.N("askid"))),
            ["ask/putlessonanswer"] = d =>
            {
                var added = new List<Row>();
                foreach (var answer in Store.Rows(d.V("lessonanswer")))
                {
                    answer["userid"] = d.N("userid");
                    answer["serverdate"] = Ticks;
                    added.Add(St.Add("ek_system_lesson_answer", answer));
                }
                return Ok("data", added);
            },

            ["lesson/checklessonpush"] = d =>
            {
                Push("ek_user_lesson", d.V("lesson"), d.N("userid"));
                Push("ek_user_lesson_skill", d.V("lessonskill"), d.N("userid"));
                Push("ek_user_activity", d.V("activity"), d.N("userid"));
                return Ok();
            },
            ["lesson/updatelessonstatistic"] = d =>
            {
                AddAll("ek_lesson_feedback", d.V("feedback"));
                // One more of the lesson's `rowname` count (rate5: liked).
                object[] key = { "lessonid", d.N("lessonid") };
                var stat = St.Find("ek_system_lesson_statistic", key) ?? St.Add("ek_system_lesson_statistic", Store.New("ek_system_lesson_statistic", key));
                stat[d.V("rowname")] = Store.I(stat, d.V("rowname")) + 1;
                return Ok();
            },
            ["lesson/buildlesson"] = d => Ok("data", UserLesson(d)),

            ["store/paylesson"] = d =>
            {
                var store = Store.Rows(d.V("store")).FirstOrDefault() ?? new Row();
                AddAll("ek_user_billing_list", d.V("billing"), d.N("userid"));
                var purchase = St.Add("ek_user_purchase", Store.New("ek_user_purchase", "userid", d.N("userid"),
                    "storeid", Store.I(store, "storeid"), "type", Store.I(store, "type"), "status", 1, "lessonid", d.N("lessonid"),
                    "storetitle", Store.S(store, "title"), "content1", Store.S(store, "content1"), "content2", Store.S(store, "content2"),
                    "begindate", d.V("date"), "clientdate", d.V("date"), "serverdate", Ticks));
                return Ok("purchasedata", purchase, "lessondata", UserLesson(d));
            },
            ["store/paystore"] = d =>
            {
                AddAll("ek_user_billing_list", d.V("billing"), d.N("userid"));
                var purchase = Store.Rows(d.V("purchase")).FirstOrDefault();
                if (purchase == null) return Fail();
                purchase["userid"] = d.N("userid");
                purchase["serverdate"] = Ticks;
                return Ok("data", St.Add("ek_user_purchase", purchase));
            },

            ["chat/updatefriendmark"] = d =>
            {
                SetOn("ek_user_friends", "fmark", d.V("mark"), "userid", d.N("userid"), "friendid", d.N("friendid"));
                return Ok();
            },
            ["chat/updateuserchannel"] = d =>
            {
                SetOn("ek_user_channels", d.V("rowname"), d.V("value"), "userid", d.N("userid"), "channelid", d.N("channelid"));
                return Ok();
            },
            ["chat/addfriendmessage"] = d =>
            {
                St.Add("ek_user_add_message", new Row { ["userid"] = d.N("userid"), ["friendid"] = d.N("friendid"), ["type"] = 1,
                    ["status"] = 0, ["fdate"] = Ticks });
                return Ok();
            },
            ["chat/getchatmessage"] = d => Ok("data", St.Where("ek_user_channel_message", "channelid", d.N("channelid"))),
            ["chat/buildgroupchannel"] = d =>
            {
                int uid = d.N("userid");
                var c = St.Add("ek_system_channels", Store.New("ek_system_channels", "adminid", uid, "count", 1,
                    "type", d.N("grouptype"), "status", d.N("groupstatus"), "isverify", d.N("groupisverify"),
                    "name", d.V("groupname"), "showname", d.V("groupname"), "region", d.V("groupregion"), "info", d.V("groupinfo"),
                    "photo", d.V("groupphoto"), "builddate", d.V("groupbuilddate")));
                c["searchid"] = 10000 + (int)c["id"];
                var uc = St.Add("ek_user_channels", Store.New("ek_user_channels", "userid", uid, "channelid", c["id"],
                    "cstatus", c["status"], "ctype", c["type"], "cadminid", uid, "csearchid", c["searchid"], "cname", c["name"],
                    "cshowname", c["showname"], "cinfo", c["info"], "cphoto", c["photo"], "cregion", c["region"], "joindate", Ticks));
                return Ok("data", uc);
            },
            ["chat/updatesystemchannel"] = d =>
            {
                var c = St.Find("ek_system_channels", "id", d.N("channelid"));
                if (c == null) return Fail();
                Store.Set(c, d.V("rowname"), d.V("value"));
                return Ok();
            },
            ["chat/getgroupchannellist"] = d =>
                Ok("data", Members(d.N("channelid")), "cdata", St.Find("ek_system_channels", "id", d.N("channelid"))),
        };

        // updatepassword, setemail, updateuser, updateface: one column of the user; answers the value and the row.
        static Row SetUser(Fields d, string column, string value)
        {
            var u = User(d);
            if (u == null || column == "") return Fail();
            Store.Set(u, column, value);
            return Ok("datavalue", value, "udata", u);
        }
    }
}
