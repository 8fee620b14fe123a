<?xml version="1.0" encoding="utf-8"?>
<!-- Liste des SA Intervenants (ucSAIntervenants, Imprimer) : table SA_INTERV de dsExport -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:param name="titre" select="'Liste des SA Intervenants'"/>
  <xsl:template match="/">
    <html>
      <head><title><xsl:value-of select="$titre"/></title></head>
      <body>
        <h1><xsl:value-of select="$titre"/></h1>
        <p>Nombre de sections : <xsl:value-of select="count(//*[local-name()='SA_INTERV'])"/></p>
        <table border="1" cellpadding="3" cellspacing="0">
          <tr><th>Code SA</th><th>Racine</th><th>Suffixe</th><th>Libellé</th><th>Type d'intervenant</th><th>Suivi du séjour</th></tr>
          <xsl:for-each select="//*[local-name()='SA_INTERV']">
            <tr><td><xsl:value-of select="concat(*[local-name()='RacineSA'], *[local-name()='SuffixeSA'])"/></td><td><xsl:value-of select="*[local-name()='RacineSA']"/></td><td><xsl:value-of select="*[local-name()='SuffixeSA']"/></td><td><xsl:value-of select="*[local-name()='Libelle' or local-name()='LibelleSA']"/></td><td><xsl:call-template name="TypeIntervenant"><xsl:with-param name="v" select="*[local-name()='TypeIntervenant']"/></xsl:call-template></td><td><xsl:call-template name="SuiviSejour"><xsl:with-param name="v" select="*[local-name()='SuiviSejour']"/></xsl:call-template></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
  <xsl:template name="TypeIntervenant">
    <xsl:param name="v"/>
    <xsl:choose>
      <xsl:when test="number($v) = 1">Personnel salarié</xsl:when>
      <xsl:when test="number($v) = 2">Personnel extérieur</xsl:when>
      <xsl:when test="number($v) = 3">Personnel intérimaire</xsl:when>
      <xsl:otherwise><xsl:value-of select="$v"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
  <xsl:template name="SuiviSejour">
    <xsl:param name="v"/>
    <xsl:choose>
      <xsl:when test="number($v) = 1">Minutes</xsl:when>
      <xsl:when test="number($v) = 2">Montants</xsl:when>
      <xsl:otherwise><xsl:value-of select="$v"/></xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
