// Stands in for the tax service SII of Chile and for the mail server, on 127.0.0.1:
// - HTTP (--port, 14350): the seed/token exchange (DTEWS/CrSeed.jws getSeed, DTEWS/GetTokenFromSeed.jws getToken: the seed signed
//   with XML-DSig), the upload of an EnvioDTE (cgi_dte/UPL/DTEUpload, multipart, cookie TOKEN: checks the token and the EnvioDTE's
//   signature, keeps the file and answers RECEPCIONDTE with STATUS and a TRACKID it assigns) and the status query
//   (DTEWS/QueryEstUp.jws getEstUp: each DTE's signature and its stamp, the TED, checked against the CAF's public key).
// - SMTP (--smtp, 14325): accepts every message and writes it to <dir>/correo/<date and time>.eml.
// Received sends go to <dir>/recibidos/TRACKID.xml. dotnet stubs/Sii/bin/Debug/net10.0/Sii.dll [--port N] [--smtp N] [--dir folder]
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;

string Arg(string n, string d) { int i = Array.IndexOf(args, n); return i >= 0 && i + 1 < args.Length ? args[i + 1] : d; }
string dir = Path.GetFullPath(Arg("--dir", Path.Combine(Path.GetTempPath(), "sii")));
Directory.CreateDirectory(Path.Combine(dir, "recibidos"));
Directory.CreateDirectory(Path.Combine(dir, "correo"));
Encoding latin1 = Encoding.Latin1;
var semillas = new ConcurrentDictionary<string, bool>();
var tokens = new ConcurrentDictionary<string, DateTime>();
long track = 1000000000L + Directory.GetFiles(Path.Combine(dir, "recibidos")).Length;
XNamespace sii = "http://www.sii.cl/SiiDte";

var smtp = new TcpListener(IPAddress.Loopback, int.Parse(Arg("--smtp", "14325")));
smtp.Start();
new Thread(() => { while (true) { var c = smtp.AcceptTcpClient(); new Thread(() => Correo(c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
var http = new HttpListener();
http.Prefixes.Add("http://127.0.0.1:" + Arg("--port", "14350") + "/");
http.Start();
Console.WriteLine("SII en " + http.Prefixes.First() + ", SMTP en " + smtp.LocalEndpoint + ", carpeta " + dir);
while (true)
{
    var ctx = http.GetContext();
    try
    {
        byte[] cuerpo; using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); cuerpo = ms.ToArray(); }
        string ruta = ctx.Request.Url.AbsolutePath, respuesta;
        if (ruta.EndsWith("/DTEUpload")) respuesta = Subida(ctx.Request, cuerpo);
        else
        {
            XElement llamada = XElement.Parse(Encoding.UTF8.GetString(cuerpo)).Descendants().First(e => e.Name.LocalName == "Body").Elements().First();
            string P(string n) => (string)llamada.Elements().FirstOrDefault(e => e.Name.LocalName == n);
            string r = ruta.EndsWith("/CrSeed.jws") ? Semilla() : ruta.EndsWith("/GetTokenFromSeed.jws") ? Token(P("pszXml"))
                : ruta.EndsWith("/QueryEstUp.jws") ? Estado(P("RutCompania"), P("TrackId"), P("Token")) : throw new Exception("servicio desconocido " + ruta);
            XNamespace s = "http://schemas.xmlsoap.org/soap/envelope/";
            respuesta = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + new XElement(s + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", s),
                new XElement(s + "Body", new XElement(llamada.Name.LocalName + "Response", new XElement(llamada.Name.LocalName + "Return", r)))).ToString(SaveOptions.DisableFormatting);
        }
        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + ruta);
        byte[] b = ruta.EndsWith("/DTEUpload") ? latin1.GetBytes(respuesta) : Encoding.UTF8.GetBytes(respuesta);
        ctx.Response.ContentType = ruta.EndsWith("/DTEUpload") ? "text/xml; charset=ISO-8859-1" : "text/xml; charset=utf-8";
        ctx.Response.OutputStream.Write(b);
    }
    catch (Exception ex) { Console.WriteLine(ex); ctx.Response.StatusCode = 500; }
    ctx.Response.Close();
}

string Respuesta(string estado, string glosa, params object[] cuerpo)
{
    XNamespace s = "http://www.sii.cl/XMLSchema";
    return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + new XElement(s + "RESPUESTA", new XAttribute(XNamespace.Xmlns + "SII", s),
        new XElement(s + "RESP_HDR", new XElement("ESTADO", estado), glosa == null ? null : new XElement("GLOSA", glosa)),
        new XElement(s + "RESP_BODY", cuerpo)).ToString(SaveOptions.DisableFormatting);
}

string Semilla()
{
    string semilla = RandomNumberGenerator.GetInt32(100000000, 999999999).ToString("000000000000");
    semillas[semilla] = true;
    return Respuesta("00", null, new XElement("SEMILLA", semilla));
}

string Token(string xml)
{
    var doc = new XmlDocument { PreserveWhitespace = true };
    doc.LoadXml(xml);
    string semilla = doc.SelectSingleNode("//Semilla")?.InnerText ?? "";
    if (!semillas.TryRemove(semilla, out _)) return Respuesta("10", "Semilla invalida o ya usada");
    if (!Firmas(doc)) return Respuesta("11", "Firma del XML invalida");
    string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(7));
    tokens[token] = DateTime.Now.AddHours(1);
    return Respuesta("00", "Token Creado", new XElement("TOKEN", token));
}

bool TokenValido(string token) => token != null && tokens.TryGetValue(token, out DateTime hasta) && hasta > DateTime.Now;

bool Firmas(XmlDocument doc)
{
    var firmas = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).Cast<XmlElement>().ToList();
    foreach (XmlElement f in firmas) { var s = new SignedXml(doc); s.LoadXml(f); if (!s.CheckSignature()) return false; }
    return firmas.Count > 0;
}

string Subida(HttpListenerRequest req, byte[] cuerpo)
{
    string texto = latin1.GetString(cuerpo), limite = "--" + req.ContentType.Split("boundary=")[1].Trim('"');
    var campos = new Dictionary<string, string>();
    foreach (string parte in texto.Split(limite).Skip(1).Where(p => !p.StartsWith("--")))
    {
        int i = parte.IndexOf("\r\n\r\n");
        string nombre = parte[..i].Split("name=\"")[1].Split('"')[0];
        campos[nombre] = parte[(i + 4)..^2];
    }
    string rutSender = campos.GetValueOrDefault("rutSender") + "-" + campos.GetValueOrDefault("dvSender");
    string rutCompany = campos.GetValueOrDefault("rutCompany") + "-" + campos.GetValueOrDefault("dvCompany");
    string status = "0", id = null, error = null;
    var doc = new XmlDocument { PreserveWhitespace = true };
    if (!TokenValido(req.Cookies["TOKEN"]?.Value)) { status = "5"; error = "Token no valido o caducado"; }
    else
    {
        try { doc.LoadXml(campos["archivo"]); } catch (Exception ex) { status = "7"; error = ex.Message; }
        if (status == "0" && (doc.DocumentElement.LocalName != "EnvioDTE" || doc.DocumentElement.NamespaceURI != sii.NamespaceName)) { status = "7"; error = "No es un EnvioDTE"; }
        else if (status == "0" && !Firmas(doc)) { status = "8"; error = "Firma del envio invalida"; }
    }
    if (status == "0")
    {
        id = Interlocked.Increment(ref track).ToString();
        File.WriteAllText(Path.Combine(dir, "recibidos", id + ".xml"), campos["archivo"], latin1);
    }
    return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>" + new XElement("RECEPCIONDTE", new XElement("RUTSENDER", rutSender), new XElement("RUTCOMPANY", rutCompany),
        new XElement("FILE", "EnvioDTE.xml"), new XElement("TIMESTAMP", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), new XElement("STATUS", status),
        id == null ? null : new XElement("TRACKID", id), error == null ? null : new XElement("DETAIL", new XElement("ERROR", error))).ToString(SaveOptions.DisableFormatting);
}

string Estado(string rutCompania, string trackId, string token)
{
    if (!TokenValido(token)) return Respuesta("001", "Token no valido");
    string archivo = Path.Combine(dir, "recibidos", trackId + ".xml");
    if (!long.TryParse(trackId, out _) || !File.Exists(archivo)) return Respuesta("-11", "Track ID no existe");
    var doc = new XmlDocument { PreserveWhitespace = true };
    doc.LoadXml(File.ReadAllText(archivo, latin1));
    if (doc.SelectSingleNode("//*[local-name()='RutEmisor']").InnerText.Split('-')[0] != rutCompania) return Respuesta("-11", "Track ID no corresponde a la empresa");
    var cuerpo = new List<object>();
    int aceptados = 0, rechazados = 0;
    foreach (XmlElement dte in doc.GetElementsByTagName("DTE", sii.NamespaceName))
    {
        XElement d = XElement.Parse(dte.OuterXml), documento = d.Element(sii + "Documento");
        string motivo = null;
        var firma = new SignedXml(doc);
        firma.LoadXml((XmlElement)dte.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
        if (!firma.CheckSignature()) motivo = "Firma del DTE invalida";
        else
        {
            XElement dd = SinNs(documento.Element(sii + "TED").Element(sii + "DD")), pk = dd.Element("CAF").Element("DA").Element("RSAPK");
            using var rsa = RSA.Create();
            rsa.ImportParameters(new RSAParameters { Modulus = Convert.FromBase64String((string)pk.Element("M")), Exponent = Convert.FromBase64String((string)pk.Element("E")) });
            byte[] frmt = Convert.FromBase64String((string)documento.Element(sii + "TED").Element(sii + "FRMT"));
            XElement id = documento.Descendants(sii + "IdDoc").First();
            if (!rsa.VerifyData(latin1.GetBytes(dd.ToString(SaveOptions.DisableFormatting)), frmt, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1)) motivo = "Timbre (TED) invalido";
            else if ((string)dd.Element("F") != (string)id.Element(sii + "Folio") || (string)dd.Element("TD") != (string)id.Element(sii + "TipoDTE")
                || (string)dd.Element("MNT") != (string)documento.Descendants(sii + "MntTotal").First()) motivo = "El timbre no corresponde al documento";
        }
        if (motivo == null) aceptados++; else rechazados++;
        cuerpo.AddRange(new[] { new XElement("TIPO_DOCTO", (string)documento.Descendants(sii + "TipoDTE").First()), new XElement("FOLIO", (string)documento.Descendants(sii + "Folio").First()),
            new XElement("RESULTADO", motivo ?? "ACEPTADO") });
    }
    cuerpo.AddRange(new[] { new XElement("INFORMADOS", aceptados + rechazados), new XElement("ACEPTADOS", aceptados), new XElement("RECHAZADOS", rechazados), new XElement("REPAROS", 0) });
    return Respuesta("EPR", rechazados == 0 ? "Envio Procesado" : "Envio Procesado, con " + rechazados + " documento(s) rechazado(s)", cuerpo.ToArray());
}

XElement SinNs(XElement x) => new XElement(x.Name.LocalName, x.Attributes().Where(a => !a.IsNamespaceDeclaration), x.Nodes().Select(n => n is XElement e ? SinNs(e) : n));

void Correo(TcpClient c)
{
    using var s = c.GetStream();
    var r = new StreamReader(s, latin1);
    void W(string t) { byte[] b = latin1.GetBytes(t + "\r\n"); s.Write(b); }
    W("220 127.0.0.1 SMTP listo");
    string linea;
    while ((linea = r.ReadLine()) != null)
    {
        string cmd = linea.Split(' ')[0].ToUpperInvariant();
        // EHLO advertises only 8BITMIME, with no AUTH or STARTTLS. Every command other than EHLO,
        // DATA and QUIT, unknown ones included, gets 250, while an SMTP server answers unknown
        // commands with 500. MAIL FROM and RCPT TO are never checked.
        if (cmd == "EHLO") { W("250-127.0.0.1"); W("250 8BITMIME"); }
        else if (cmd == "DATA")
        {
            W("354 Fin con <CRLF>.<CRLF>");
            var m = new StringBuilder();
            while ((linea = r.ReadLine()) != null && linea != ".") m.Append(linea.StartsWith("..") ? linea[1..] : linea).Append("\r\n");
            string archivo = Path.Combine(dir, "correo", DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".eml");
            File.WriteAllText(archivo, m.ToString(), latin1);
            Console.WriteLine("correo " + archivo);
            W("250 Mensaje recibido");
        }
        else if (cmd == "QUIT") { W("221 Adios"); break; }
        else W("250 OK");
    }
}
