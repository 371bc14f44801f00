/*
 * Wraps a Crystal Reports layout as a typed ReportClass, giving named access to its 44 sections
 * and 6 parameter fields. Every section and parameter property is a thin getter that indexes into
 * ReportDefinition.Sections or DataDefinition.ParameterFields on each read. Nothing is cached in
 * this class, so the loaded report is the only state. The indices are positional and must follow
 * the order the sections and parameters have in the .rpt file; a property's name carries no
 * ordering information. CachedGT3_B16 creates instances of this class.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

namespace POS.NORVENO {
	/// <summary>
	/// GT3_B16 - Auto-generated Class
	/// </summary>
	public class GT3_B16 : ReportClass
	{
		/// <summary>
		/// The constructor does no setup of its own. Everything the class exposes is read from the
		/// base class's ReportDefinition and DataDefinition when a property is used.
		/// </summary>
		public GT3_B16 () {}
		
		// Report Properties
		public override string ResourceName
		{
			// Short file name of the layout. The setter discards any assigned value, so the name
			// is fixed and must stay consistent with FullResourceName below.
			get { return "GT3-B16.rpt"; }
			set { }
		}
		
		public override bool NewGenerator
		{
			// Always returns true and ignores assignments, like the other overridden properties
			// here.
			get { return true; }
			set { }
		}
		
		public override string FullResourceName
		{
			// Made of the namespace POS.NORVENO followed by ResourceName. If the .rpt file is
			// renamed, both strings have to change together.
			get { return "POS.NORVENO.GT3-B16.rpt"; }
			set { }
		}
		
		// Section Properties
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection3
		{
			// Index 0 is the first section of the report definition. Browsable(false) keeps this
			// property out of the designer's property grid, and the Hidden serialization setting
			// stops the designer from writing code for it; every section and parameter property
			// carries the same pair. Each read goes back to ReportDefinition.Sections, so the
			// Section returned is whatever the loaded report holds at that position.
			get { return ReportDefinition.Sections[0]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection6
		{
			get { return ReportDefinition.Sections[1]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection5
		{
			get { return ReportDefinition.Sections[2]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection2
		{
			// ReportHeaderSection2 sits at index 3, after ReportHeaderSection5 at index 2. The
			// number in a name is therefore not the position; only the index decides which section
			// is returned.
			get { return ReportDefinition.Sections[3]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section2
		{
			// Index 4 lies between the report header block (indices 0 to 3) and the page header
			// block (indices 5 to 12).
			get { return ReportDefinition.Sections[4]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection4
		{
			get { return ReportDefinition.Sections[5]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection5
		{
			get { return ReportDefinition.Sections[6]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection9
		{
			get { return ReportDefinition.Sections[7]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection7
		{
			get { return ReportDefinition.Sections[8]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection8
		{
			get { return ReportDefinition.Sections[9]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection3
		{
			get { return ReportDefinition.Sections[10]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection6
		{
			get { return ReportDefinition.Sections[11]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection2
		{
			get { return ReportDefinition.Sections[12]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section3
		{
			// Index 13 separates the page headers from the two detail sections at indices 14 and
			// 15.
			get { return ReportDefinition.Sections[13]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection3
		{
			get { return ReportDefinition.Sections[14]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection2
		{
			get { return ReportDefinition.Sections[15]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section4
		{
			// Index 16 follows the detail sections and comes before the report footer block, which
			// runs from index 17 to 42.
			get { return ReportDefinition.Sections[16]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection13
		{
			// The report footer properties are declared in index order, not in the order of their
			// numeric suffixes: ReportFooterSection13 is index 17 and ReportFooterSection2 is
			// index 36. Adding, removing or reordering a section in the .rpt file shifts every
			// later index. Each property from that point on would then need renumbering to keep
			// returning the section its name implies.
			get { return ReportDefinition.Sections[17]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection14
		{
			get { return ReportDefinition.Sections[18]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection17
		{
			get { return ReportDefinition.Sections[19]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection7
		{
			get { return ReportDefinition.Sections[20]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection3
		{
			get { return ReportDefinition.Sections[21]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection16
		{
			get { return ReportDefinition.Sections[22]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection8
		{
			get { return ReportDefinition.Sections[23]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection18
		{
			get { return ReportDefinition.Sections[24]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection9
		{
			get { return ReportDefinition.Sections[25]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection20
		{
			get { return ReportDefinition.Sections[26]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection10
		{
			get { return ReportDefinition.Sections[27]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection21
		{
			get { return ReportDefinition.Sections[28]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection11
		{
			get { return ReportDefinition.Sections[29]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection22
		{
			get { return ReportDefinition.Sections[30]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection12
		{
			get { return ReportDefinition.Sections[31]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection23
		{
			get { return ReportDefinition.Sections[32]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection24
		{
			get { return ReportDefinition.Sections[33]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection15
		{
			get { return ReportDefinition.Sections[34]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection25
		{
			get { return ReportDefinition.Sections[35]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection2
		{
			get { return ReportDefinition.Sections[36]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection19
		{
			get { return ReportDefinition.Sections[37]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection6
		{
			get { return ReportDefinition.Sections[38]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection27
		{
			get { return ReportDefinition.Sections[39]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection26
		{
			get { return ReportDefinition.Sections[40]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection4
		{
			get { return ReportDefinition.Sections[41]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection5
		{
			get { return ReportDefinition.Sections[42]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			// Index 43 is the highest section index used, so the loaded layout must have at least
			// 44 sections for every getter here to resolve.
			get { return ReportDefinition.Sections[43]; }
		}
		
		
		// Parameter Fields
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Header
		{
			// Parameter fields use the same positional indexing, 0 to 5, in the order
			// DataDefinition.ParameterFields lists them. The getter never looks a field up by
			// name, so the part after the Parameter_ prefix is only a label.
			get { return DataDefinition.ParameterFields[0]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_SNO
		{
			// Returns the field object itself, not its current value.
			get { return DataDefinition.ParameterFields[1]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_RBILLNO
		{
			get { return DataDefinition.ParameterFields[2]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_BILLCOPY
		{
			get { return DataDefinition.ParameterFields[3]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_CSNAME
		{
			get { return DataDefinition.ParameterFields[4]; }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_PQRPATH
		{
			// Index 5 is the last parameter. A layout with a different parameter order would map
			// these properties to other fields.
			get { return DataDefinition.ParameterFields[5]; }
		}
	}
}
