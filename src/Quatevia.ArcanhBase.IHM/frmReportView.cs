/*
 * Turns a DataSet into an HTML report file and shows the report as plain text in a read-only
 * window. Show and ShowDialog both run GenererRapport before the form appears, so every property
 * must be set first. GenererRapport either reuses an HTML file that already exists, or transforms
 * the DataSet's XML with a custom stylesheet or the built-in XSLT_CONTROLE and writes the result
 * under the working directory. In both cases the file is read back and flattened by HtmlEnTexte
 * into tab-separated lines, and its path is shown in the bottom label.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Quatevia.ArcanhBase.Domaine;

namespace Quatevia.ArcanhBase.IHM
{
    /// <summary>
    /// Affichage d'un rapport : le XML du DataSet est transformé en HTML (XSLT intégrée pour les tables
    /// ERREUR / ERREUR_SYNTHESE / RAPPORT de dsControle, ou la XSLT donnée), enregistré dans le répertoire
    /// des fichiers de l'établissement, puis affiché en lecture seule.
    /// </summary>
    public class frmReportView : Form
    {
        #region Enumération

        /// <summary>
        /// Module à l'origine du rapport
        /// </summary>
        public enum Module
        {
            /// <summary>
            /// In this file only FichierDefini and Identification change behaviour; every other
            /// value leads to an XSLT transform.
            /// </summary>
            AlimNonDefini,
            AlimentationBase,
            Autre,
            EXPORTASCII,
            Erreur,
            Export_ClassificationLocale,
            FichierDefini,
            HTML,
            IMPORT_FICHIER,
            Identification,
            ImportResultat,
            Local,
            Mco,
            Normal,
            Personnalise,
            QUICK_REPORT,
            UTILISATEUR,
            XML
        }

        #endregion

        #region Variables privées

        /// <summary>
        /// With the default Normal value, a transform is run unless a custom stylesheet path or one
        /// of the two "existing file" modules applies.
        /// </summary>
        private Module _moduleRapport = Module.Normal;
        /// <summary>
        /// Used as the window caption and passed to the stylesheet as its "titre" parameter.
        /// </summary>
        private string _titreFenetre = "";
        private string _repertoireTravail = "";
        /// <summary>
        /// When this is null, the transform runs on an empty &lt;NewDataSet/&gt;, so the built-in
        /// stylesheet only prints "Aucune erreur.".
        /// </summary>
        private DataSet _dataSetXml;
        private string _nomDataTable = "";
        /// <summary>
        /// In the transform path this is joined to the output directory; in the existing-file path
        /// it is used on its own.
        /// </summary>
        private string _nomfichierhtml = "";
        /// <summary>
        /// A non-empty value forces a transform even for FichierDefini or Identification.
        /// </summary>
        private string _nomfichierXsltPerso = "";

        private TextBox txtRapport;
        private Panel pnBas;
        private Label lblFichier;
        private Button btFermer;

        #endregion

        #region Propriétés publiques

        public Module ModuleRapport
        {
            get { return _moduleRapport; }
            set { _moduleRapport = value; }
        }

        public string TitreFenetre
        {
            get { return _titreFenetre; }
            set { _titreFenetre = value; }
        }

        /// <summary>
        /// Répertoire de l'établissement : le rapport est écrit dans son sous-répertoire REP_FICHIERS
        /// </summary>
        public string RepertoireTravail
        {
            get { return _repertoireTravail; }
            set { _repertoireTravail = value; }
        }

        public DataSet DataSetXml
        {
            get { return _dataSetXml; }
            set { _dataSetXml = value; }
        }

        public string NomDataTable
        {
            get { return _nomDataTable; }
            set { _nomDataTable = value; }
        }

        /// <summary>
        /// Nom du fichier HTML produit (chemin complet du fichier existant pour FichierDefini / Identification)
        /// </summary>
        public string Nomfichierhtml
        {
            get { return _nomfichierhtml; }
            set { _nomfichierhtml = value; }
        }

        /// <summary>
        /// Chemin de la feuille XSLT propre au rapport
        /// </summary>
        public string NomfichierXsltPerso
        {
            get { return _nomfichierXsltPerso; }
            set { _nomfichierXsltPerso = value; }
        }

        #endregion

        #region Constructeur

        public frmReportView()
        {
            InitializeComponent();
        }

        #endregion

        #region Affichage

        /// <summary>
        /// Because this hides Form.Show with new rather than overriding it, a call made through a
        /// plain Form reference skips GenererRapport.
        /// </summary>
        public new void Show()
        {
            GenererRapport();
            base.Show();
        }

        /// <summary>
        /// Any exception from the transform or from file access is thrown here, before the dialog
        /// opens.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            GenererRapport();
            return base.ShowDialog();
        }

        /// <summary>
        /// Produit le fichier HTML du rapport et affiche son texte
        /// </summary>
        private void GenererRapport()
        {
            this.Text = _titreFenetre;
            if (Etat.IconeApplication != null)
            {
                this.Icon = Etat.IconeApplication;
            }

            string fichierHtml;
            // The file is reused only when no custom XSLT is set and the module says the HTML was
            // already produced.
            if (string.IsNullOrEmpty(_nomfichierXsltPerso) && (_moduleRapport == Module.FichierDefini || _moduleRapport == Module.Identification))
            {
                // rapport déjà produit
                fichierHtml = CheminPortable(_nomfichierhtml);
            }
            else
            {
                // If REP_FICHIERS is missing from the app settings it becomes "", and Path.Combine
                // then returns the working directory unchanged.
                string repertoire = Path.Combine(CheminPortable(_repertoireTravail), CheminPortable(ConfigurationManager.AppSettings["REP_FICHIERS"] ?? ""));
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(repertoire))
                {
                    Directory.CreateDirectory(repertoire);
                }
                // If the name is a rooted path, Path.Combine returns it as is and ignores the
                // directory.
                fichierHtml = Path.Combine(repertoire, _nomfichierhtml);

                XslCompiledTransform xslt = new XslCompiledTransform();
                if (!string.IsNullOrEmpty(_nomfichierXsltPerso))
                {
                    xslt.Load(CheminPortable(_nomfichierXsltPerso));
                }
                else
                {
                    // The built-in sheet matches elements by local-name(), so the DataSet
                    // namespace does not matter. DATA_RAPPORT rows go under the RAPPORT whose
                    // NumRapport equals their CodeRapport, a NumeroLigne of -1 shows as "fichier",
                    // and Bloquant is shown as "Oui" only for 'true'.
                    xslt.Load(XmlReader.Create(new StringReader(XSLT_CONTROLE)));
                }

                XsltArgumentList arguments = new XsltArgumentList();
                // The parameter has an empty namespace URI to match the unqualified xsl:param
                // "titre".
                arguments.AddParam("titre", "", _titreFenetre ?? "");

                XmlDocument xml = new XmlDocument();
                xml.LoadXml(_dataSetXml != null ? _dataSetXml.GetXml() : "<NewDataSet/>");

                // The existing file is overwritten, and UTF8Encoding(false) writes no byte-order
                // mark; disposing the writer flushes the file before ReadAllText reads it back
                // below.
                using (StreamWriter sw = new StreamWriter(fichierHtml, false, new UTF8Encoding(false)))
                {
                    xslt.Transform(xml, arguments, sw);
                }
            }

            lblFichier.Text = fichierHtml;
            txtRapport.Text = HtmlEnTexte(File.ReadAllText(fichierHtml));
            // Puts the caret at the start with nothing selected, so the view opens at the top.
            txtRapport.Select(0, 0);
        }

        /// <summary>
        /// Les appelants construisent les chemins avec "\" : ailleurs que sous Windows on les ramène au séparateur du système
        /// </summary>
        private static string CheminPortable(string chemin)
        {
            // On Windows, and for null input, the path is returned untouched.
            if (chemin == null || Path.DirectorySeparatorChar == '\\')
            {
                return chemin;
            }
            return chemin.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Texte lisible d'une page HTML (pas de navigateur intégré sous Mono)
        /// </summary>
        private static string HtmlEnTexte(string html)
        {
            // Removes head, style and script blocks with their contents; the \1 backreference
            // needs a matching closing tag, and Singleline lets .*? cross line breaks.
            string texte = Regex.Replace(html, @"<(head|style|script)[^>]*>.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Line breaks in the HTML source become single spaces, so after this only the markup
            // decides where text lines break.
            texte = Regex.Replace(texte, @"\s*\r?\n\s*", " ");
            // Each cell end becomes a tab, so table columns stay separated.
            texte = Regex.Replace(texte, @"</t[dh]\s*>", "\t", RegexOptions.IgnoreCase);
            // Breaks, block closes and opening table or heading tags become CRLF, which keeps a
            // heading off the preceding text.
            texte = Regex.Replace(texte, @"<br\s*/?>|</(tr|p|div|li|h[1-6]|table|caption)\s*>|<(table|h[1-6])[^>]*>", "\r\n", RegexOptions.IgnoreCase);
            // The remaining tags are stripped before entities are decoded, so a decoded "&lt;"
            // cannot be taken for a tag.
            texte = Regex.Replace(texte, @"<[^>]*>", "");
            texte = WebUtility.HtmlDecode(texte);

            StringBuilder resultat = new StringBuilder();
            // Starting at true drops leading blank lines, and runs of blank lines collapse to one;
            // for example "A", "", "", "B" gives "A\r\n\r\nB\r\n".
            bool ligneVidePrecedente = true;
            foreach (string ligne in texte.Split(new string[] { "\r\n" }, StringSplitOptions.None))
            {
                // Only spaces are trimmed here so leading tabs of empty cells keep columns
                // aligned, while the full Trim below treats tab-only lines as blank.
                string l = ligne.Trim(' ');
                if (l.Trim() == "")
                {
                    if (!ligneVidePrecedente)
                    {
                        resultat.Append("\r\n");
                    }
                    ligneVidePrecedente = true;
                }
                else
                {
                    // Drops the tab left by the last cell, so "<tr><td>1</td><td>x</td></tr>" ends
                    // up as "1\tx".
                    resultat.Append(l.TrimEnd('\t')).Append("\r\n");
                    ligneVidePrecedente = false;
                }
            }
            return resultat.ToString();
        }

        /// <summary>
        /// XSLT des tables de dsControle : rapports (RAPPORT / DATA_RAPPORT), synthèse et détail des erreurs
        /// </summary>
        private const string XSLT_CONTROLE =
@"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">
<xsl:output method=""html"" encoding=""utf-8""/>
<xsl:param name=""titre""/>
<xsl:template match=""/"">
<html><head><title><xsl:value-of select=""$titre""/></title></head>
<body>
<h1><xsl:value-of select=""$titre""/></h1>
<xsl:for-each select=""//*[local-name()='RAPPORT']"">
  <xsl:variable name=""num"" select=""*[local-name()='NumRapport']""/>
  <h2><xsl:value-of select=""*[local-name()='Description']""/></h2>
  <table border=""1"">
    <tr><th><xsl:value-of select=""*[local-name()='Col1Nom']""/></th><th><xsl:value-of select=""*[local-name()='Col2Nom']""/></th><th><xsl:value-of select=""*[local-name()='Col3Nom']""/></th><th><xsl:value-of select=""*[local-name()='Col4Nom']""/></th></tr>
    <xsl:for-each select=""//*[local-name()='DATA_RAPPORT'][*[local-name()='CodeRapport'] = $num]"">
      <tr><td><xsl:value-of select=""*[local-name()='Col1Valeur']""/></td><td><xsl:value-of select=""*[local-name()='Col2Valeur']""/></td><td><xsl:value-of select=""*[local-name()='Col3Valeur']""/></td><td><xsl:value-of select=""*[local-name()='Col4Valeur']""/></td></tr>
    </xsl:for-each>
  </table>
  <p><xsl:value-of select=""*[local-name()='PiedDePage']""/></p>
</xsl:for-each>
<xsl:if test=""//*[local-name()='ERREUR_SYNTHESE']"">
  <h2>Synthèse des contrôles</h2>
  <table border=""1"">
    <tr><th>Code</th><th>Contrôle</th><th>Nombre d'erreurs</th><th>Taux</th><th>Bloquant</th></tr>
    <xsl:for-each select=""//*[local-name()='ERREUR_SYNTHESE']"">
      <tr><td><xsl:value-of select=""*[local-name()='Code']""/></td><td><xsl:value-of select=""*[local-name()='Libelle']""/></td><td><xsl:value-of select=""*[local-name()='NbErreur']""/></td><td><xsl:value-of select=""*[local-name()='Taux']""/></td><td><xsl:call-template name=""ouinon""><xsl:with-param name=""v"" select=""*[local-name()='Bloquant']""/></xsl:call-template></td></tr>
    </xsl:for-each>
  </table>
</xsl:if>
<xsl:if test=""//*[local-name()='ERREUR']"">
  <h2>Détail des erreurs</h2>
  <table border=""1"">
    <tr><th>Ligne</th><th>Code</th><th>Contrôle</th><th>Bloquant</th><th>Enregistrement</th></tr>
    <xsl:for-each select=""//*[local-name()='ERREUR']"">
      <tr><td><xsl:choose><xsl:when test=""*[local-name()='NumeroLigne'] = -1"">fichier</xsl:when><xsl:otherwise><xsl:value-of select=""*[local-name()='NumeroLigne']""/></xsl:otherwise></xsl:choose></td><td><xsl:value-of select=""*[local-name()='CodeControle']""/></td><td><xsl:value-of select=""*[local-name()='NomControle']""/></td><td><xsl:call-template name=""ouinon""><xsl:with-param name=""v"" select=""*[local-name()='Bloquant']""/></xsl:call-template></td><td><xsl:value-of select=""*[local-name()='Erreur']""/></td></tr>
    </xsl:for-each>
  </table>
</xsl:if>
<xsl:if test=""not(//*[local-name()='ERREUR']) and not(//*[local-name()='RAPPORT'])"">
  <p>Aucune erreur.</p>
</xsl:if>
</body></html>
</xsl:template>
<xsl:template name=""ouinon""><xsl:param name=""v""/><xsl:choose><xsl:when test=""$v = 'true'"">Oui</xsl:when><xsl:otherwise>Non</xsl:otherwise></xsl:choose></xsl:template>
</xsl:stylesheet>";

        #endregion

        /// <summary>
        /// Because the button is also the form's CancelButton, pressing Escape runs this handler
        /// too.
        /// </summary>
        private void btFermer_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// txtRapport is added before pnBas, so the fill-docked text box takes the space left above
        /// the bottom panel. The monospace font with WordWrap off keeps tab-aligned columns
        /// readable.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtRapport = new TextBox();
            this.pnBas = new Panel();
            this.lblFichier = new Label();
            this.btFermer = new Button();
            this.pnBas.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtRapport
            // 
            this.txtRapport.BackColor = Color.White;
            this.txtRapport.Dock = DockStyle.Fill;
            this.txtRapport.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.txtRapport.Multiline = true;
            this.txtRapport.Name = "txtRapport";
            this.txtRapport.ReadOnly = true;
            this.txtRapport.ScrollBars = ScrollBars.Both;
            this.txtRapport.WordWrap = false;
            // 
            // pnBas
            // 
            this.pnBas.Controls.Add(this.lblFichier);
            this.pnBas.Controls.Add(this.btFermer);
            this.pnBas.Dock = DockStyle.Bottom;
            this.pnBas.Height = 32;
            this.pnBas.Padding = new Padding(4);
            this.pnBas.Name = "pnBas";
            // 
            // lblFichier
            // 
            this.lblFichier.AutoEllipsis = true;
            this.lblFichier.Dock = DockStyle.Fill;
            this.lblFichier.Name = "lblFichier";
            this.lblFichier.Padding = new Padding(6, 0, 0, 0);
            this.lblFichier.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btFermer
            // 
            this.btFermer.Dock = DockStyle.Right;
            this.btFermer.Name = "btFermer";
            this.btFermer.Size = new Size(80, 23);
            this.btFermer.Text = "Fermer";
            this.btFermer.Click += new EventHandler(this.btFermer_Click);
            // 
            // frmReportView
            // 
            this.CancelButton = this.btFermer;
            this.ClientSize = new Size(790, 560);
            this.Controls.Add(this.txtRapport);
            this.Controls.Add(this.pnBas);
            this.Font = new Font("Tahoma", 8.25F);
            this.Name = "frmReportView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.pnBas.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
