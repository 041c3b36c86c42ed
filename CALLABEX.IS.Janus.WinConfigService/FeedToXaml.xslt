<?xml version="1.0" encoding="utf-8"?>
<!-- A feed form definition as XAML: a label and a text box, named after the field, for each field, holding the
     feed's value of that parameter; only an authenticated user may edit. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:ff="http://schemas.nordavo.com/flexform" xmlns:fc="http://schemas.nordavo.com/feedconfig"
    xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
    exclude-result-prefixes="ff fc">
  <xsl:output method="xml" omit-xml-declaration="yes" />
  <xsl:param name="authenticated" select="'False'" />
  <xsl:param name="feedconfig-file-path" />
  <xsl:variable name="feed" select="document($feedconfig-file-path)/fc:feed-config/fc:feed" />
  <xsl:template match="/ff:form">
    <StackPanel>
      <xsl:for-each select="ff:field">
        <TextBlock Text="{ff:label}" />
        <TextBox x:Name="{@id}" Text="{$feed/fc:parameter[@name = current()/@id]}" IsEnabled="{$authenticated = 'True'}" />
      </xsl:for-each>
    </StackPanel>
  </xsl:template>
</xsl:stylesheet>
