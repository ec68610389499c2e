// Stand-in for the game's server: its small in-memory store, one list of rows a table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace StubServer
{
    using Row = Dictionary<string, object>;

    /// <summary>Tables of rows keyed by the models' lowercase field names; SMS codes by phone.
    /// The routes run under <see cref="Lock"/>; a test reading or seeding while the server runs should take it too.</summary>
    public class Store
    {
        public readonly object Lock = new object();
        public readonly Dictionary<string, List<Row>> Tables = new Dictionary<string, List<Row>>();
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();

        // Full field sets of the rows the server itself creates: "ints | strings", "name=0" = string "0".
        static readonly Dictionary<string, string> Templates = new Dictionary<string, string>
        {
            ["ek_users"] = "id gender age isguest isemailconfirmed | randomid username password phone email token province city country"
                + " region regip regclientdate regserverdate randomdate startlearndate job school schoolpath jobpath countypath birthday photo info",
            ["ek_user_activity"] = "id userid rolelevelid coin diamond lessonkey vip purchasediamond likecount rolescore loginday timegift"
                + " unlockgif promptgif removegif jumpgif freegif systemid push device | studyscore=0 studytime=0 datemoney=0 money=0"
                + " clouddb lastloginip lastlogindate clientdate serverdate version=0",
            ["ek_user_lesson"] = "id userid lessonid categoryid studycateid finishstatus status restudy ratestatus rate isorder examstatus"
                + " examcount isexam lessonstudyhighscore lessonstudyscore lessonstudycount lessonrightcount lessonwrongcount rightuseridcount"
                + " wronguseridcount lessonexamcount lessonexamdocount lessonexamwrongcount lessonexamrightcount systemid push visible"
                + " | categorypath studycate begindate enddate finishdate studydaydate studytime=0 studyday=0 studyscore=0 studyprogress=0"
                + " examinfo examextrainfo examseperatetime lessonstudytime=0 lessonstudyrate=0 lessonexamtime=0 lessonexamscore=0"
                + " lessonexamrate=0 clientdate serverdate version=0",
            ["ek_user_purchase"] = "id userid storeid type status lessonid systemid locktype push | storetitle content1 content2"
                + " begindate enddate lockbegindate lockenddate clientdate serverdate",
            ["ek_user_channels"] = "id userid channelid cstatus crate cposition cadminid csearchid ctype cvisible enable visible"
                + " | cname cshowname cinfo cphoto cregion joindate cextraadminids cassistadminids",
            ["ek_system_channels"] = "id adminid searchid count type status isverify rate systemid visible"
                + " | extraadminids assistadminids name region showname builddate info photo",
        };

        // Natural keys of the per-user tables the client pushes; other tables match on systemid = server id.
        static readonly Dictionary<string, string[]> Keys = new Dictionary<string, string[]>
        {
            ["ek_users"] = new[] { "randomid" },
            ["ek_user_activity"] = new[] { "userid" },
            ["ek_user_lesson"] = new[] { "userid", "lessonid" },
            ["ek_user_lesson_skill"] = new[] { "userid", "lessonid", "skillid" },
            ["ek_user_product"] = new[] { "userid", "productid" },
            ["ek_user_assignment"] = new[] { "userid", "assignmentid" },
        };

        public List<Row> Table(string name)
        {
            lock (Lock)
            {
                if (!Tables.TryGetValue(name, out var t)) Tables[name] = t = new List<Row>();
                return t;
            }
        }

        /// <summary>A new row of the table's template (if any) with the given key/value pairs.</summary>
        public static Row New(string table, params object[] pairs)
        {
            var row = new Row();
            if (Templates.TryGetValue(table, out var spec))
            {
                var halves = spec.Split('|');
                foreach (var f in halves[0].Split(' ', StringSplitOptions.RemoveEmptyEntries)) row[f] = 0;
                foreach (var f in halves[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    row[f.Split('=')[0]] = f.EndsWith("=0") ? "0" : "";
            }
            for (int i = 0; i + 1 < pairs.Length; i += 2) row[(string)pairs[i]] = pairs[i + 1];
            return row;
        }

        /// <summary>Adds the row under the next server id of its table and returns it.</summary>
        public Row Add(string table, Row row)
        {
            lock (Lock)
            {
                var t = Table(table);
                row["id"] = t.Count == 0 ? 1 : t.Max(r => I(r, "id")) + 1;
                t.Add(row);
                return row;
            }
        }

        public List<Row> Where(string table, params object[] pairs)
        {
            lock (Lock) return Table(table).Where(r => Matches(r, pairs)).ToList();
        }

        public Row Find(string table, params object[] pairs)
        {
            lock (Lock) return Table(table).FirstOrDefault(r => Matches(r, pairs));
        }

        static bool Matches(Row r, object[] pairs)
        {
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                if (S(r, (string)pairs[i]) != Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture)) return false;
            return true;
        }

        /// <summary>Stores a row sent by the client: merged into the matching row (natural key, systemid, or id when
        /// byId), else added. The stored row keeps its server id and is marked pushed.</summary>
        public Row Upsert(string table, Row row, bool byId = false)
        {
            lock (Lock)
            {
                Row old = null;
                if (Keys.TryGetValue(table, out var ks)) old = Table(table).FirstOrDefault(r => ks.All(k => S(r, k) == S(row, k)));
                int sid = I(row, "systemid");
                if (old == null && (sid > 0 || byId)) old = Find(table, "id", sid > 0 ? sid : I(row, "id"));
                if (row.ContainsKey("push")) row["push"] = 0;
                if (old == null) return Add(table, row);
                foreach (var kv in row)
                    if (kv.Key != "id" && kv.Key != "systemid") old[kv.Key] = kv.Value;
                return old;
            }
        }

        public static string S(Row r, string key) =>
            r != null && r.TryGetValue(key, out var o) && o != null ? Convert.ToString(o, CultureInfo.InvariantCulture) : "";

        public static double D(Row r, string key) => Num(S(r, key));

        public static double Num(string s) => double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var x) ? x : 0;

        public static int I(Row r, string key) => (int)D(r, key);

        /// <summary>Sets a column from a string, keeping it a number when it was one.</summary>
        public static void Set(Row r, string key, string value)
        {
            r[key] = r.TryGetValue(key, out var o) && o is int ? (object)(int)Num(value) : value;
        }

        /// <summary>Parses JSON text into rows (lowercased keys): an array of objects, or one object.</summary>
        public static List<Row> Rows(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new List<Row>();
            using (var doc = JsonDocument.Parse(json))
            {
                var v = Value(doc.RootElement);
                return v is Row one ? new List<Row> { one } : ((List<object>)v).OfType<Row>().ToList();
            }
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt32(out var i) ? i : e.TryGetInt64(out var l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.Object:
                    var row = new Row();
                    foreach (var p in e.EnumerateObject()) row[p.Name.ToLowerInvariant()] = Value(p.Value);
                    return row;
                default: return null;
            }
        }
    }
}
