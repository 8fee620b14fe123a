<?xml version="1.0" encoding="utf-8"?>
<!-- Liste des SAMT (ucSAMT, Imprimer) : table SAMT de dsExport -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="titre" select="'Liste des SAMT'"/>
  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="$titre"/></title></head>
      <body>
        <h1><xsl:value-of select="$titre"/></h1>
        <p>Nombre de sections : <xsl:value-of select="count(//*[local-name()='SAMT'])"/></p>
        <table border="1" cellpadding="3" cellspacing="0">
          <tr><th>Code SA</th><th>Racine</th><th>Suffixe</th><th>Libellé</th><th>Nature d'UO</th><th>Type</th><th>Mode</th></tr>
          <xsl:for-each select="//*[local-name()='SAMT']">
            <tr><td><xsl:value-of select="concat(*[local-name()='RacineSA'], *[local-name()='SuffixeSA'])"/></td><td><xsl:value-of select="*[local-name()='RacineSA']"/></td><td><xsl:value-of select="*[local-name()='SuffixeSA']"/></td><td><xsl:value-of select="*[local-name()='Libelle' or local-name()='LibelleSA']"/></td><td><xsl:value-of select="*[local-name()='NatureUO']"/></td><td><xsl:call-template name="TypeSAMT"><xsl:with-param name="v" select="*[local-name()='TypeSAMT']"/></xsl:call-template></td><td><xsl:call-template name="ModeSAMT"><xsl:with-param name="v" select="*[local-name()='ModeSAMT']"/></xsl:call-template></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
  <xsl:template name="TypeSAMT">
    <xsl:param name="v"/>
    <xsl:choose>
      <xsl:when test="number($v) = 0">Non concerné</xsl:when>
      <xsl:when test="number($v) = 1">Ambulatoire</xsl:when>
      <xsl:when test="number($v) = 2">Non ambulatoire</xsl:when>
      <xsl:otherwise><xsl:value-of select="$v"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
  <xsl:template name="ModeSAMT">
    <xsl:param name="v"/>
    <xsl:choose>
      <xsl:when test="number($v) = 1">Interne</xsl:when>
      <xsl:when test="number($v) = 2">Sous-traitance</xsl:when>
      <xsl:when test="number($v) = 3">Groupements</xsl:when>
      <xsl:otherwise><xsl:value-of select="$v"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
