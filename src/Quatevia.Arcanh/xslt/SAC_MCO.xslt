<?xml version="1.0" encoding="utf-8"?>
<!-- Liste des SAC MCO (ucSAC_MCO, Imprimer) : table SAC_MCO de dsExport -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="titre" select="'Liste des SAC'"/>
  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="$titre"/></title></head>
      <body>
        <h1><xsl:value-of select="$titre"/></h1>
        <p>Nombre de sections : <xsl:value-of select="count(//*[local-name()='SAC_MCO'])"/></p>
        <table border="1" cellpadding="3" cellspacing="0">
          <tr><th>Code SA</th><th>Racine</th><th>Suffixe</th><th>Libellé</th><th>Mode de prise en charge</th></tr>
          <xsl:for-each select="//*[local-name()='SAC_MCO']">
            <tr><td><xsl:value-of select="concat(*[local-name()='RacineSA'], *[local-name()='SuffixeSA'])"/></td><td><xsl:value-of select="*[local-name()='RacineSA']"/></td><td><xsl:value-of select="*[local-name()='SuffixeSA']"/></td><td><xsl:value-of select="*[local-name()='Libelle' or local-name()='LibelleSA']"/></td><td><xsl:call-template name="ModePriseEnCharge"><xsl:with-param name="v" select="*[local-name()='ModePriseEnCharge']"/></xsl:call-template></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
  <xsl:template name="ModePriseEnCharge">
    <xsl:param name="v"/>
    <xsl:choose>
      <xsl:when test="number($v) = 1">Hospitalisation complète</xsl:when>
      <xsl:when test="number($v) = 2">Hospitalisation complète de semaine</xsl:when>
      <xsl:when test="number($v) = 4">Hospitalisation de Jour-Nuit (Bilan compris)</xsl:when>
      <xsl:when test="number($v) = 5">Séances</xsl:when>
      <xsl:otherwise><xsl:value-of select="$v"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
