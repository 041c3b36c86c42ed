<?xml version="1.0" encoding="utf-8"?>
<!-- Second preview pass: the list of items as the HTML page the console shows. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/preview">
    <html>
      <head><title>Preview of <xsl:value-of select="@name" /></title></head>
      <body>
        <h1><xsl:value-of select="@name" /></h1>
        <table>
          <xsl:for-each select="item">
            <tr><td><xsl:value-of select="@name" /></td><td><xsl:value-of select="." /></td></tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
