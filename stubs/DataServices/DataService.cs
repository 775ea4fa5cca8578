// Stand-in for the WCF Data Services server runtime (System.Data.Services: DataService<T>, IDataServiceConfiguration,
// EntitySetRights), which Mono ships unimplemented. It serves T's entity sets in Atom through T's ObjectContext.
using System.Collections;
using System.Collections.Generic;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;

namespace System.Data.Services
{
    /// <summary>
    /// The library's EntitySetRights also has ReadSingle, ReadMultiple, WriteDelete, AllWrite and
    /// All; this stub defines only these values.
    /// </summary>
    public enum EntitySetRights { None = 0, AllRead = 3, WriteAppend = 4, WriteReplace = 8, WriteMerge = 32 }

    public interface IDataServiceConfiguration
    {
        bool UseVerboseErrors { get; set; }
        void SetEntitySetAccessRule(string name, EntitySetRights rights);
    }

    public class DataService<T> : IHttpHandler where T : ObjectContext, new()
    {
        class Config : IDataServiceConfiguration
        {
            public Dictionary<string, EntitySetRights> Rules = new Dictionary<string, EntitySetRights>();
            public bool UseVerboseErrors { get; set; }
            public void SetEntitySetAccessRule(string name, EntitySetRights rights) { Rules[name] = rights; }
        }

        const string Ds = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        static readonly XNamespace A = "http://www.w3.org/2005/Atom", D = Ds, M = Ds + "/metadata";
        const string Atom = "application/atom+xml;charset=utf-8";
        static Config config;
        string root;

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext http)
        {
            lock (typeof(DataService<T>))
                if (config == null)
                {
                    var c = new Config();
                    GetType().GetMethod("InitializeService", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { c });
                    config = c;
                }
            HttpRequest req = http.Request;
            HttpResponse res = http.Response;
            root = req.Url.GetLeftPart(UriPartial.Authority) + req.FilePath + "/";
            try
            {
                using (var c = new T())
                {
                    string body = new StreamReader(req.InputStream).ReadToEnd();
                    if (req.PathInfo == "/$batch")
                    {
                        Batch(c, req.ContentType, body, res);
                        return;
                    }
                    if (req.HttpMethod == "GET")
                    {
                        string key;
                        PropertyInfo set = Set(req.PathInfo, out key);
                        // GET serves a whole set or one entry by key. It ignores query options
                        // such as $filter, $orderby and $top, and always answers in Atom, whereas
                        // the library applies those options and can answer in JSON.
                        Send(res, 200, Atom, (key == "" ? Feed(set, (IEnumerable)set.GetValue(c, null)) : Entry(Find(c, set, key))).ToString());
                        return;
                    }
                    object e = Apply(c, req.HttpMethod, req.PathInfo, body);
                    c.SaveChanges();
                    if (e == null) res.StatusCode = 204;
                    else
                    {
                        res.AddHeader("Location", Id(e));
                        Send(res, 201, Atom, Entry(e).ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                ex = ex.GetBaseException();
                var h = ex as HttpException;
                Send(res, h != null ? h.GetHttpCode() : ex is ObjectNotFoundException ? 404 : 500, "application/xml",
                    new XElement(M + "error", new XElement(M + "code"), new XElement(M + "message",
                        config.UseVerboseErrors ? ex.Message : "An error occurred while processing this request.")).ToString());
            }
        }

        static void Send(HttpResponse res, int status, string type, string body)
        {
            res.StatusCode = status;
            res.ContentType = type;
            res.Write(body);
        }

        // Applies each part of the changeset, saves once, then answers each part in order with its Content-ID.
        void Batch(T c, string type, string body, HttpResponse res)
        {
            var done = new List<KeyValuePair<string, object>>();
            foreach (string part in Parts(body, type))
            {
                // Every part is applied as a change. A query inside a batch therefore fails here,
                // while the library answers it.
                string[] http = Split(Split(part)[1]), line = http[0].Split(' ');
                string id = Regex.Match(http[0], @"Content-ID:\s*(\S+)").Groups[1].Value;
                done.Add(new KeyValuePair<string, object>(id, Apply(c, line[0], line[1], http[1])));
            }
            c.SaveChanges();
            string cs = "changesetresponse_" + Guid.NewGuid(), b = "batchresponse_" + Guid.NewGuid();
            var sb = new StringBuilder("--" + b + "\r\nContent-Type: multipart/mixed; boundary=" + cs + "\r\n\r\n");
            foreach (var d in done)
            {
                sb.Append("--" + cs + "\r\nContent-Type: application/http\r\nContent-Transfer-Encoding: binary\r\n\r\n");
                sb.Append(d.Value == null ? "HTTP/1.1 204 No Content\r\nContent-ID: " + d.Key + "\r\n\r\n"
                    : "HTTP/1.1 201 Created\r\nContent-ID: " + d.Key + "\r\nContent-Type: " + Atom + "\r\nLocation: " + Id(d.Value) + "\r\n\r\n" + Entry(d.Value) + "\r\n");
            }
            Send(res, 202, "multipart/mixed; boundary=" + b, sb.Append("--" + cs + "--\r\n--" + b + "--\r\n").ToString());
        }

        static IEnumerable<string> Parts(string body, string type)
        {
            string[] p = body.Split(new[] { "--" + Regex.Match(type, "boundary=([^;\\s]+)").Groups[1].Value }, StringSplitOptions.None);
            return p.Skip(1).Take(p.Length - 2).SelectMany(s => s.Contains("boundary=") ? Parts(s, s) : new[] { s });
        }

        static string[] Split(string s)
        {
            return new Regex(@"\r?\n\r?\n").Split(s.Trim(), 2);
        }

        // Inserts (POST) or updates (MERGE, PUT) the entry in body; answers the new entity, or null for an update.
        object Apply(T c, string method, string url, string body)
        {
            string key;
            PropertyInfo set = Set(url, out key);
            // Every method but POST is taken as an update, so DELETE is not supported. PUT
            // overwrites only the properties sent, like MERGE, whereas the library's PUT resets
            // the properties left out.
            bool insert = method == "POST";
            object e = insert ? Activator.CreateInstance(set.PropertyType.GetGenericArguments()[0]) : Find(c, set, key);
            foreach (XElement x in XElement.Parse(body).Descendants(M + "properties").Elements())
            {
                PropertyInfo p = e.GetType().GetProperty(x.Name.LocalName);
                if (insert || !Attr(p).EntityKeyProperty)
                    p.SetValue(e, (string)x.Attribute(M + "null") == "true" ? null : Value(x.Value, p.PropertyType), null);
            }
            if (!insert) return null;
            c.AddObject(set.Name, e);
            return e;
        }

        PropertyInfo Set(string url, out string key)
        {
            Match m = Regex.Match(url.Split('?')[0], @"(\w+)(?:\(([^)]*)\))?$");
            PropertyInfo p = typeof(T).GetProperty(m.Groups[1].Value);
            EntitySetRights r;
            // Any right other than None opens a set to both reads and writes, whereas the library
            // checks the specific right each operation needs.
            if (p == null || !p.PropertyType.IsGenericType || p.PropertyType.GetGenericTypeDefinition() != typeof(ObjectQuery<>)
                || !(config.Rules.TryGetValue(p.Name, out r) || config.Rules.TryGetValue("*", out r)) || r == EntitySetRights.None)
                throw new HttpException(404, "Resource not found for the segment '" + m.Groups[1].Value + "'.");
            key = m.Groups[2].Value;
            return p;
        }

        static object Find(T c, PropertyInfo set, string key)
        {
            Type t = set.PropertyType.GetGenericArguments()[0];
            c.MetadataWorkspace.LoadFromAssembly(t.Assembly);
            PropertyInfo k = Scalars(t).First(p => Attr(p).EntityKeyProperty);
            return c.GetObjectByKey(new EntityKey(c.DefaultContainerName + "." + set.Name, k.Name, Value(key, k.PropertyType)));
        }

        static object Value(string s, Type t)
        {
            return Convert.ChangeType(s, Nullable.GetUnderlyingType(t) ?? t, CultureInfo.InvariantCulture);
        }

        static EdmScalarPropertyAttribute Attr(PropertyInfo p)
        {
            return (EdmScalarPropertyAttribute)Attribute.GetCustomAttribute(p, typeof(EdmScalarPropertyAttribute));
        }

        static IEnumerable<PropertyInfo> Scalars(Type t)
        {
            return t.GetProperties().Where(p => Attr(p) != null);
        }

        string Id(object e)
        {
            EntityKey k = ((EntityObject)e).EntityKey;
            return root + k.EntitySetName + "(" + string.Join(",", k.EntityKeyValues.Select(v => Convert.ToString(v.Value, CultureInfo.InvariantCulture))) + ")";
        }

        XElement Feed(PropertyInfo set, IEnumerable items)
        {
            return new XElement(A + "feed", new XElement(A + "id", root + set.Name), items.Cast<object>().Select(e => Entry(e)));
        }

        XElement Entry(object e)
        {
            var t = (EdmEntityTypeAttribute)Attribute.GetCustomAttribute(e.GetType(), typeof(EdmEntityTypeAttribute));
            return new XElement(A + "entry", new XAttribute(XNamespace.Xmlns + "d", D), new XAttribute(XNamespace.Xmlns + "m", M),
                new XElement(A + "id", Id(e)), new XElement(A + "link", new XAttribute("rel", "edit"), new XAttribute("href", Id(e))),
                new XElement(A + "category", new XAttribute("term", t.NamespaceName + "." + t.Name), new XAttribute("scheme", Ds + "/scheme")),
                new XElement(A + "content", new XAttribute("type", "application/xml"), new XElement(M + "properties", Scalars(e.GetType()).Select(p =>
                {
                    object v = p.GetValue(e, null);
                    Type u = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    return new XElement(D + p.Name, u == typeof(string) ? null : new XAttribute(M + "type", "Edm." + u.Name),
                        v == null ? (object)new XAttribute(M + "null", "true") : Convert.ToString(v, CultureInfo.InvariantCulture));
                }))));
        }
    }
}
