<?xml version="1.0" encoding="utf-8"?>
<!-- First preview pass: a feed's settings as a plain list of items. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fc="http://schemas.nordavo.com/feedconfig"
    exclude-result-prefixes="fc">
  <xsl:template match="/fc:feed-config/fc:feed">
    <preview name="{@name}" form="{fc:processing-instructions/fc:view/@feedform}">
      <xsl:for-each select="fc:parameter">
        <item name="{@name}"><xsl:value-of select="." /></item>
      </xsl:for-each>
    </preview>
  </xsl:template>
</xsl:stylesheet>
