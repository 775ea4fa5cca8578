// Stand-in for the public film site that ImdbServices reads: an HTTP server, reached as the Imdb class's proxy,
// answering the search, title and full credits pages from a catalogue file.
// Usage: mono FilmSite.exe <port> <catalogue path>
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Film = System.Collections.Generic.Dictionary<string, string>;

namespace FilmSite
{
    static class Program
    {
        static List<Film> Films;

        static void Main(string[] args)
        {
            Films = Regex.Split(File.ReadAllText(args[1]).Replace("\r", ""), "\n\\s*\n").Where(b => b.Trim() != "")
                .Select(b => b.Split('\n').Where(l => l.Contains(":"))
                    .ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim(), l => l.Substring(l.IndexOf(':') + 1).Trim())).ToList();
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            // Connections are served one at a time, one request each, and closed afterwards, so a
            // client that reuses a connection for a second request, as HTTP/1.1 allows by default,
            // gets no answer.
            while (true)
                using (var client = listener.AcceptTcpClient())
                    try { Serve(client.GetStream()); }
                    catch (Exception e) { Console.Error.WriteLine(e.Message); }
        }

        static void Serve(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            // Only the target is taken from the request line; the method is ignored and any body
            // is left unread, so a POST or HEAD gets the same full page as a GET, where a real web
            // server would treat those methods differently.
            string target = reader.ReadLine().Split(' ')[1], header;
            bool gzip = false;
            while (!string.IsNullOrEmpty(header = reader.ReadLine()))
                gzip |= header.StartsWith("Accept-Encoding:", StringComparison.OrdinalIgnoreCase) && header.Contains("gzip");
            var uri = new Uri(new Uri("http://www.imdb.com/"), target); // absolute-form (as a proxy gets it) or path
            string status = "200 OK", location = null, body;
            Match m = Regex.Match(uri.AbsolutePath, "^/title/tt(\\d{7})/(fullcredits)?$");
            Film film = Films.FirstOrDefault(f => m.Success && f["id"] == m.Groups[1].Value);
            if (uri.AbsolutePath == "/find")
            {
                string q = HttpUtility.ParseQueryString(uri.Query, Encoding.GetEncoding("ISO-8859-1"))["q"] ?? "";
                body = Search(q.Trim().ToLowerInvariant(), out film);
                if (film != null)
                {
                    status = "302 Found";
                    location = "http://" + uri.Authority + "/title/tt" + film["id"] + "/";
                }
            }
            else if (film != null)
                body = m.Groups[2].Success ? Credits(film) : Title(film);
            else
            {
                status = "404 Not Found";
                body = Page("404 Error", "Not found");
            }
            byte[] data = Encoding.UTF8.GetBytes(body);
            if (gzip)
            {
                var zipped = new MemoryStream();
                using (var z = new GZipStream(zipped, CompressionMode.Compress)) z.Write(data, 0, data.Length);
                data = zipped.ToArray();
            }
            // The reply sends no Date header, which a real origin server with a clock sends on
            // every response under HTTP/1.1.
            string head = "HTTP/1.1 " + status + "\r\nContent-Type: text/html; charset=utf-8\r\nContent-Length: " + data.Length
                + (gzip ? "\r\nContent-Encoding: gzip" : "") + (location != null ? "\r\nLocation: " + location : "") + "\r\nConnection: close\r\n\r\n";
            byte[] h = Encoding.ASCII.GetBytes(head);
            stream.Write(h, 0, h.Length);
            stream.Write(data, 0, data.Length);
        }

        static string[] Words(string s) => s.ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

        // popular: title holds the query; exact: title is the query; partial: title shares a word;
        // approx: a title word shares its first three letters with a query word. A query that is one film's title alone lands on that film.
        static string Search(string q, out Film redirect)
        {
            string[] words = Words(q);
            var popular = Films.Where(f => f["title"].ToLowerInvariant().Contains(q)).ToList();
            var exact = Films.Where(f => f["title"].ToLowerInvariant() == q).ToList();
            var partial = Films.Except(popular).Where(f => Words(f["title"]).Intersect(words).Any()).ToList();
            var approx = Films.Except(popular).Except(partial)
                .Where(f => Words(f["title"]).Any(w => words.Any(v => v.Length > 2 && w.StartsWith(v.Substring(0, 3))))).ToList();
            redirect = popular.Count == 1 && exact.Count == 1 ? exact[0] : null;
            return Page("IMDb Search", Section("<b>Popular Titles</b>", popular) + Section("<b>Titles (Exact Matches)</b>", exact)
                + Section("<b>Titles (Partial Matches)</b>", partial) + Section("<b>Titles (Approx Matches)</b>", approx));
        }

        static string Section(string head, List<Film> films) => films.Count == 0 ? "" :
            "<p>" + head + " (Displaying " + films.Count + " Results)\n<table>" + string.Concat(films.Select((f, i) =>
                "<tr><td>" + (i + 1) + ".</td><td><a href=\"/title/tt" + f["id"] + "/\">" + E(f["title"]) + "</a> (" + f["year"] + ")</td></tr>"))
            + "</table>\n</p>\n";

        static string Title(Film f) => Page(E(f["title"]) + " (" + f["year"] + ")",
            "<div class=\"photo\"><a name=\"poster\" href=\"/media/tt" + f["id"] + "/\"><img src=\"" + E(f["poster"]) + "\" /></a></div>\n"
            + Info("Director", string.Join(" ", People(f["directors"]).Select(p => p[0])))
            + Info("Genre", Links(f["genres"], "/Sections/Genres/")) + Info("Plot", E(f["plot"]))
            + Info("Language", Links(f["languages"], "/Sections/Languages/"))
            + "<h3>Cast</h3>\n<table class=\"cast\">" + string.Concat(People(f["cast"]).Select((p, i) =>
                "<tr class=\"" + (i % 2 == 0 ? "odd" : "even") + "\"><td class=\"nm\">" + p[0] + "</td><td class=\"ddd\"> ... </td><td class=\"char\">" + p[1] + "</td></tr>"))
            + "</table>");

        static string Credits(Film f) => Page(E(f["title"]) + " (" + f["year"] + ") - Full cast and crew",
            "<h5>Produced by</h5>\n<table>" + string.Concat(People(f["producers"]).Select(p =>
                "<tr><td valign=\"top\">" + p[0] + "</td><td valign=\"top\"><a href=\"http://www.imdb.com/Glossary/P#producer\">" + p[1] + "</a></td></tr>"))
            + "</table>\n<h5>Original Music by</h5>\n<table>" + string.Concat(People(f["music"]).Select(p => "<tr><td valign=\"top\">" + p[0] + "</td></tr>"))
            + "</table>");

        // "1000001 Name as Role; ..." -> { link to the person's page, role }
        static IEnumerable<string[]> People(string list) => list.Split(';').Select(s => Regex.Match(s.Trim(), "^(\\d+) (.*?)(?: as (.*))?$"))
            .Select(p => new[] { "<a href=\"/name/nm" + p.Groups[1].Value + "/\">" + E(p.Groups[2].Value) + "</a>", E(p.Groups[3].Value) });

        static string Links(string list, string path) => string.Join(" | ", list.Split(',').Select(s => s.Trim())
            .Select(s => "<a href=\"" + path + Uri.EscapeDataString(s) + "/\">" + E(s) + "</a>"));

        static string Info(string label, string content) => "<div class=\"info\"><h5>" + label + ":</h5><div class=\"info-content\">" + content + "</div></div>\n";

        static string Page(string title, string body) => "<html><head>\n<title>" + title + "</title>\n</head><body>\n" + body + "\n</body></html>";

        static string E(string s) => s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
    }
}
