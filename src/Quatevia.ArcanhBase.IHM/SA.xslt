<?xml version="1.0" encoding="utf-8"?>
<!-- Liste des SA cochées (ucSAListCheckBox, Imprimer) : tables SA et PARAM de dsSA -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="titre" select="'Rapport'"/>
  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="$titre"/></title></head>
      <body>
        <h1><xsl:value-of select="$titre"/></h1>
        <h2><xsl:value-of select="//*[local-name()='PARAM']/*[local-name()='TitreTypeSA']"/></h2>
        <p>Nombre de sections : <xsl:value-of select="count(//*[local-name()='SA'])"/></p>
        <table border="1" cellpadding="3" cellspacing="0">
          <tr><th>Code</th><th>Libellé</th></tr>
          <xsl:for-each select="//*[local-name()='SA']">
            <tr><td><xsl:value-of select="*[local-name()='Code']"/></td><td><xsl:value-of select="*[local-name()='Libelle']"/></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
