<?xml version="1.0"?>
<!-- Stand-in for the phone SDK's markup compile: writes the partial class that x:Class names, a field for each x:Name and InitializeComponent. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
	<xsl:output method="text"/>
	<xsl:param name="uri"/>
	<xsl:variable name="class" select="/*/@x:Class"/>
	<xsl:template match="/">using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Shell;

namespace <xsl:value-of select="substring-before($class, '.')"/>
{
	partial class <xsl:value-of select="substring-after($class, '.')"/>
	{
<xsl:for-each select="//*[@x:Name]">		internal <xsl:value-of select="concat(local-name(), ' ', @x:Name)"/>;
</xsl:for-each>
		public void InitializeComponent()
		{
			Application.LoadComponent(this, new System.Uri("<xsl:value-of select="$uri"/>", System.UriKind.Relative));
<xsl:for-each select="//*[@x:Name]">			this.<xsl:value-of select="concat(@x:Name, ' = (', local-name(), ')FindName(&quot;', @x:Name, '&quot;)')"/>;
</xsl:for-each>		}
	}
}
</xsl:template>
</xsl:stylesheet>
