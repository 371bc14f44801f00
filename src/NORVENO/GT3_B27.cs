/*
 * Wraps an embedded Crystal report layout as a typed ReportClass, so callers reach its sections
 * and parameter fields through named properties instead of raw indices. The resource properties
 * point the base class at the .rpt to load. Every other property reads the loaded ReportDefinition
 * or DataDefinition on each access and stores nothing itself. All setters are empty, so none of
 * these values can be changed at run time. Each accessor depends on collection order inside the
 * .rpt, so reordering sections or parameters in the designer changes what each property returns
 * without any compile error.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.ComponentModel;

#nullable disable
namespace POS.NORVENO
{
  /// <summary>
  /// Built by CachedGT3_B27.CreateReport, which also copies its component Site, but it can be
  /// constructed directly as well.
  /// </summary>
  public class GT3_B27 : ReportClass
  {
    /// <summary>
    /// Short file name of the embedded layout; as with the other overrides here, any assignment is
    /// dropped by the empty setter.
    /// </summary>
    public override string ResourceName
    {
      get => "GT3-B27.rpt";
      set
      {
      }
    }

    /// <summary>
    /// Returns true regardless of what is assigned.
    /// </summary>
    public override bool NewGenerator
    {
      get => true;
      set
      {
      }
    }

    /// <summary>
    /// Manifest name of the embedded .rpt, built as namespace plus file name: "POS.NORVENO" + "." +
    /// "GT3-B27.rpt". The class name uses an underscore, but the resource keeps the hyphen, so this
    /// string must match the compiled resource exactly or loading fails.
    /// </summary>
    public override string FullResourceName
    {
      get => "POS.NORVENO.GT3-B27.rpt";
      set
      {
      }
    }

    /// <summary>
    /// Sections are exposed by their zero-based position in ReportDefinition.Sections, not by name;
    /// this one is index 0, the first entry.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportHeaderSection3
    {
      get => this.ReportDefinition.Sections[0];
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportHeaderSection4
    {
      get => this.ReportDefinition.Sections[1];
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportHeaderSection5
    {
      get => this.ReportDefinition.Sections[2];
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportHeaderSection6
    {
      get => this.ReportDefinition.Sections[3];
    }

    /// <summary>
    /// Indices 0 to 3 carry the names ReportHeaderSection3 to ReportHeaderSection6, and index 4
    /// carries ReportHeaderSection2, so the number in a name does not give its position; check the
    /// index before relying on a property.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportHeaderSection2 => this.ReportDefinition.Sections[4];

    /// <summary>
    /// The plain Section2, Section3, Section4 and Section5 properties sit at indices 5, 14, 17 and
    /// 66, between the named header, page header, detail and footer runs, with Section5 last.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section Section2 => this.ReportDefinition.Sections[5];

    /// <summary>
    /// Indices 6 to 13 are the eight page header properties, again out of name order:
    /// PageHeaderSection4 comes first and PageHeaderSection2 last.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection4 => this.ReportDefinition.Sections[6];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection5 => this.ReportDefinition.Sections[7];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection7 => this.ReportDefinition.Sections[8];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection8 => this.ReportDefinition.Sections[9];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection9 => this.ReportDefinition.Sections[10];

    /// <summary>
    /// PageHeaderSection3 sits at index 11, after PageHeaderSection9; the names are not a guide to
    /// order within this run either.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection3 => this.ReportDefinition.Sections[11];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection6 => this.ReportDefinition.Sections[12];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section PageHeaderSection2 => this.ReportDefinition.Sections[13];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section Section3 => this.ReportDefinition.Sections[14];

    /// <summary>
    /// The two detail properties are indices 15 and 16, with DetailSection3 ahead of
    /// DetailSection2.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section DetailSection3 => this.ReportDefinition.Sections[15];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section DetailSection2 => this.ReportDefinition.Sections[16];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section Section4 => this.ReportDefinition.Sections[17];

    /// <summary>
    /// Indices 18 through 65 are the 48 report footer properties, named ReportFooterSection2 to
    /// ReportFooterSection49 in an order unrelated to their numbers; for example,
    /// ReportFooterSection31 is index 18 and ReportFooterSection2 is index 48.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection31 => this.ReportDefinition.Sections[18];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection13 => this.ReportDefinition.Sections[19];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection42 => this.ReportDefinition.Sections[20];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection14 => this.ReportDefinition.Sections[21];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection43 => this.ReportDefinition.Sections[22];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection17 => this.ReportDefinition.Sections[23];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection7 => this.ReportDefinition.Sections[24];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection39 => this.ReportDefinition.Sections[25];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection40 => this.ReportDefinition.Sections[26];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection41 => this.ReportDefinition.Sections[27];

    /// <summary>
    /// ReportFooterSection3 lands at index 28, in the middle of the footer run; inserting or
    /// removing a section in the layout before this point moves every later property onto a
    /// different section.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection3 => this.ReportDefinition.Sections[28];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection16 => this.ReportDefinition.Sections[29];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection32 => this.ReportDefinition.Sections[30];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection45 => this.ReportDefinition.Sections[31];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection27 => this.ReportDefinition.Sections[32];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection26 => this.ReportDefinition.Sections[33];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection44 => this.ReportDefinition.Sections[34];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection8 => this.ReportDefinition.Sections[35];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection18 => this.ReportDefinition.Sections[36];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection9 => this.ReportDefinition.Sections[37];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection20 => this.ReportDefinition.Sections[38];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection10 => this.ReportDefinition.Sections[39];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection21 => this.ReportDefinition.Sections[40];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection11 => this.ReportDefinition.Sections[41];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection22 => this.ReportDefinition.Sections[42];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection12 => this.ReportDefinition.Sections[43];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection23 => this.ReportDefinition.Sections[44];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection24 => this.ReportDefinition.Sections[45];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection15 => this.ReportDefinition.Sections[46];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection25 => this.ReportDefinition.Sections[47];

    /// <summary>
    /// Index 48 holds the lowest-numbered footer name, ReportFooterSection2, which shows why
    /// lookups must go by the index in the getter, not by the name.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection2 => this.ReportDefinition.Sections[48];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection19 => this.ReportDefinition.Sections[49];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection33 => this.ReportDefinition.Sections[50];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection34 => this.ReportDefinition.Sections[51];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection35 => this.ReportDefinition.Sections[52];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection36 => this.ReportDefinition.Sections[53];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection38 => this.ReportDefinition.Sections[54];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection37 => this.ReportDefinition.Sections[55];

    /// <summary>
    /// ReportFooterSection46, 48 and 47 occupy indices 56 to 58, so the order is not ascending even
    /// within short stretches.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection46 => this.ReportDefinition.Sections[56];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection48 => this.ReportDefinition.Sections[57];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection47 => this.ReportDefinition.Sections[58];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection29 => this.ReportDefinition.Sections[59];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection30 => this.ReportDefinition.Sections[60];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection28 => this.ReportDefinition.Sections[61];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection6 => this.ReportDefinition.Sections[62];

    /// <summary>
    /// ReportFooterSection49, the highest footer name, is at index 63, while ReportFooterSection4
    /// and ReportFooterSection5 are the last footers, at 64 and 65.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection49 => this.ReportDefinition.Sections[63];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection4 => this.ReportDefinition.Sections[64];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section ReportFooterSection5 => this.ReportDefinition.Sections[65];

    /// <summary>
    /// Section5, at index 66, is the last section accessor, so the layout must hold at least 67
    /// sections for every section property to resolve.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Section Section5 => this.ReportDefinition.Sections[66];

    /// <summary>
    /// Parameter fields follow the same positional rule over DataDefinition.ParameterFields: Header
    /// is index 0, and SNO, CSNAME, BILLCOPY and PQRPATH follow at 1 to 4, so the .rpt must define
    /// at least five parameters in exactly this order.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterField Parameter_Header => this.DataDefinition.ParameterFields[0];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterField Parameter_SNO => this.DataDefinition.ParameterFields[1];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterField Parameter_CSNAME => this.DataDefinition.ParameterFields[2];

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterField Parameter_BILLCOPY => this.DataDefinition.ParameterFields[3];

    /// <summary>
    /// PQRPATH is index 4, the last parameter accessor; if the layout defines fewer than five
    /// parameter fields, this getter is the first to fail.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterField Parameter_PQRPATH => this.DataDefinition.ParameterFields[4];
  }
}
