/*
 * Tests the xmlNorraRa helpers on temp files: building a form from parallel ';'-separated lists,
 * reading one field and validating against an XSD. None of these calls use the central server, so
 * the class takes no part in the Central server collection.
 */
using System.IO;
using System.Xml;
using NorraRa.XML;
using Xunit;

namespace Tests
{
  public class XmlNorraRaTests
  {
    [Fact]
    public void FillXMLFormWritesEveryMode()
    {
      string file = Path.GetTempFileName();
      // Column by column the lists give parent, name, value and mode. Name under Header is Ana, id
      // becomes an attribute of Header, .. puts Total under the root, and Items/Item starts a new
      // branch. Code keeps A1 without its spaces, and Amount lands inside Line.
      xmlNorraRa.FillXMLForm(";", "ns:Form", "urn:t", file,
        "Header;;..;Items;;;", "Name;id;Total;Item;Code;Line;Amount", "Ana;7;10;; A1 ;0;5", "V;A;V;R;I;S;V", false);

      var doc = new XmlDocument();
      doc.Load(file);
      XmlElement root = doc.DocumentElement;
      Assert.Equal("urn:t", root.NamespaceURI);
      Assert.Equal("Ana", root["Header"]["Name"].InnerText);
      Assert.Equal("7", root["Header"].GetAttribute("id"));
      Assert.Equal("10", root["Total"].InnerText);
      Assert.Equal("A1", root["Items"]["Item"]["Code"].InnerText);
      Assert.Equal("5", root["Items"]["Item"]["Line"]["Amount"].InnerText);
    }

    [Fact]
    public void XMLtoStringReadsTheFieldOrEmpty()
    {
      string file = ServerFixture.WriteTemp("<Root><App><Name>Ana</Name></App></Root>");
      Assert.Equal("Ana", xmlNorraRa.XMLtoString("App", file, "Name"));
      Assert.Equal("", xmlNorraRa.XMLtoString("App", file, "Missing"));
    }

    [Fact]
    public void XMLXSDValidateListsEachProblem()
    {
      string xsd = ServerFixture.WriteTemp("<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"Age\" type=\"xs:int\"/></xs:schema>");
      Assert.Equal("", xmlNorraRa.XMLXSDValidate(xsd, ServerFixture.WriteTemp("<Age>42</Age>")));
      Assert.StartsWith("Error[Line: 1, Column: ", xmlNorraRa.XMLXSDValidate(xsd, ServerFixture.WriteTemp("<Age>old</Age>")));
      // A value of the wrong type and a mismatched end tag both give an error naming line and
      // column.
      Assert.StartsWith("Error[Line: 1, Column: ", xmlNorraRa.XMLXSDValidate(xsd, ServerFixture.WriteTemp("<Age>42</Ag>")));
    }
  }
}
