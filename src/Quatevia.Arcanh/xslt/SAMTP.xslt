<?xml version="1.0" encoding="utf-8"?>
<!-- Liste des SAMT Plateaux (ucSAMTPlateaux, Imprimer) : table SAMTP de dsExport -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="titre" select="'Liste des SAMT Plateaux'"/>
  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="$titre"/></title></head>
      <body>
        <h1><xsl:value-of select="$titre"/></h1>
        <p>Nombre de sections : <xsl:value-of select="count(//*[local-name()='SAMTP'])"/></p>
        <table border="1" cellpadding="3" cellspacing="0">
          <tr><th>Code SA</th><th>Racine</th><th>Suffixe</th><th>Libellé</th></tr>
          <xsl:for-each select="//*[local-name()='SAMTP']">
            <tr><td><xsl:value-of select="concat(*[local-name()='RacineSA'], *[local-name()='SuffixeSA'])"/></td><td><xsl:value-of select="*[local-name()='RacineSA']"/></td><td><xsl:value-of select="*[local-name()='SuffixeSA']"/></td><td><xsl:value-of select="*[local-name()='Libelle' or local-name()='LibelleSA']"/></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
