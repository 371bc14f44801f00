/*
 * Exposes the GT3-B20 Crystal Reports layout as a typed report class with positional access to its
 * sections and parameter fields. The base ReportClass locates the layout through ResourceName and
 * FullResourceName. Every property below reads ReportDefinition.Sections or
 * DataDefinition.ParameterFields by a fixed index on each call and keeps no state of its own. The
 * indices are tied to the layout's order: seventy sections at 0 through 69 and five parameter
 * fields at 0 through 4. Instances come from CachedGT3_B20.CreateReport or from direct
 * construction.
 */
using CrystalDecisions;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports;

using System.ComponentModel;
using CrystalDecisions.ReportSource;
using CrystalDecisions.CrystalReports.Engine;

namespace POS.NORVENO
{
    public class GT3_B20 : ReportClass
    {
        /// <summary>
        /// The constructor does no work itself; the layout is found through the resource overrides
        /// below.
        /// </summary>
        public GT3_B20()
        {
        }

        public override string ResourceName
        {
            // The file name uses a hyphen where the class name uses an underscore, so a rename
            // must keep this string matching the embedded layout file rather than the type.
            get { return "GT3-B20.rpt"; }
            // The setter is empty, so an assignment is silently discarded and the resource cannot
            // be redirected through this property.
            set { }
        }

        public override bool NewGenerator
        {
            // Fixed at true; as with the other overrides, a set has no effect.
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            // Prefixes the POS.NORVENO namespace to the file name; this must equal the name the
            // .rpt is embedded under in the assembly.
            get { return "POS.NORVENO.GT3-B20.rpt"; }
            set { }
        }

        /// <summary>
        /// These attributes hide each accessor from the property grid and keep it out of
        /// designer-serialized code, so the accessors are reached only at run time.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection3
        {
            // ReportHeaderSection3 is index 0 even though its name ends in 3; every index here
            // follows the layout's section order, not the numeric suffix in the name.
            get { return ReportDefinition.Sections[0]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection4
        {
            get { return ReportDefinition.Sections[1]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection5
        {
            get { return ReportDefinition.Sections[2]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection6
        {
            get { return ReportDefinition.Sections[3]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2
        {
            // ReportHeaderSection2 closes the run of five ReportHeader-named sections at indices 0
            // to 4, after Section3 through Section6 in name order.
            get { return ReportDefinition.Sections[4]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2
        {
            // Section2 at index 5 sits between the ReportHeader-named run and the PageHeader-named
            // run.
            get { return ReportDefinition.Sections[5]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4
        {
            // PageHeaderSection4 at index 6 begins a run of seven PageHeader-named sections that
            // ends at index 12.
            get { return ReportDefinition.Sections[6]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection5
        {
            get { return ReportDefinition.Sections[7]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection7
        {
            get { return ReportDefinition.Sections[8]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection8
        {
            get { return ReportDefinition.Sections[9]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3
        {
            // PageHeaderSection3 is index 10, after PageHeaderSection8; the suffixes again do not
            // give the position.
            get { return ReportDefinition.Sections[10]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection6
        {
            get { return ReportDefinition.Sections[11]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2
        {
            // PageHeaderSection2 is the last of the PageHeader-named run, at index 12.
            get { return ReportDefinition.Sections[12]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3
        {
            // Section3 at index 13 comes right before the two Detail-named sections.
            get { return ReportDefinition.Sections[13]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3
        {
            // DetailSection3 precedes DetailSection2, at indices 14 and 15.
            get { return ReportDefinition.Sections[14]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2
        {
            get { return ReportDefinition.Sections[15]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4
        {
            // Section4 at index 16 comes right before the long run of ReportFooter-named sections.
            get { return ReportDefinition.Sections[16]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection31
        {
            // ReportFooterSection31 at index 17 begins a run of 52 ReportFooter-named sections at
            // indices 17 through 68. Their suffixes jump about (31, 13, 42, 14, 43 and so on), so
            // find a section by its index here, not by the number in its name.
            get { return ReportDefinition.Sections[17]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection13
        {
            get { return ReportDefinition.Sections[18]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection42
        {
            get { return ReportDefinition.Sections[19]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection14
        {
            get { return ReportDefinition.Sections[20]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection43
        {
            get { return ReportDefinition.Sections[21]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection17
        {
            get { return ReportDefinition.Sections[22]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection7
        {
            get { return ReportDefinition.Sections[23]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection39
        {
            get { return ReportDefinition.Sections[24]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection40
        {
            get { return ReportDefinition.Sections[25]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection41
        {
            // Indices shift with the layout: if one section ahead of this one were deleted in the
            // .rpt, index 26 would then hold what ReportFooterSection40 holds now, and this
            // accessor would silently return the wrong section.
            get { return ReportDefinition.Sections[26]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3
        {
            get { return ReportDefinition.Sections[27]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection16
        {
            get { return ReportDefinition.Sections[28]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection32
        {
            get { return ReportDefinition.Sections[29]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection45
        {
            get { return ReportDefinition.Sections[30]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection27
        {
            // ReportFooterSection27 at 31 and ReportFooterSection26 at 32 are adjacent but in
            // descending suffix order, like several other pairs in this run.
            get { return ReportDefinition.Sections[31]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection26
        {
            get { return ReportDefinition.Sections[32]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection44
        {
            get { return ReportDefinition.Sections[33]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection8
        {
            get { return ReportDefinition.Sections[34]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection18
        {
            get { return ReportDefinition.Sections[35]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection9
        {
            get { return ReportDefinition.Sections[36]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection20
        {
            get { return ReportDefinition.Sections[37]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection10
        {
            get { return ReportDefinition.Sections[38]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection21
        {
            get { return ReportDefinition.Sections[39]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection11
        {
            get { return ReportDefinition.Sections[40]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection22
        {
            get { return ReportDefinition.Sections[41]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection12
        {
            get { return ReportDefinition.Sections[42]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection23
        {
            get { return ReportDefinition.Sections[43]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection53
        {
            // ReportFooterSection53 and ReportFooterSection54 at indices 44 and 45 carry the
            // highest suffixes, yet they sit in the middle of the footer run.
            get { return ReportDefinition.Sections[44]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection54
        {
            get { return ReportDefinition.Sections[45]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection24
        {
            get { return ReportDefinition.Sections[46]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection15
        {
            get { return ReportDefinition.Sections[47]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection50
        {
            get { return ReportDefinition.Sections[48]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection51
        {
            get { return ReportDefinition.Sections[49]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2
        {
            // ReportFooterSection2 has the lowest footer suffix but sits at index 50, deep inside
            // the run.
            get { return ReportDefinition.Sections[50]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection19
        {
            get { return ReportDefinition.Sections[51]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection33
        {
            get { return ReportDefinition.Sections[52]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection34
        {
            get { return ReportDefinition.Sections[53]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection35
        {
            get { return ReportDefinition.Sections[54]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection36
        {
            get { return ReportDefinition.Sections[55]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection38
        {
            // ReportFooterSection38 at 56 comes before ReportFooterSection37 at 57, so renumbering
            // by suffix would swap which section each accessor returns.
            get { return ReportDefinition.Sections[56]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection37
        {
            get { return ReportDefinition.Sections[57]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection46
        {
            get { return ReportDefinition.Sections[58]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection48
        {
            get { return ReportDefinition.Sections[59]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection47
        {
            get { return ReportDefinition.Sections[60]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection29
        {
            get { return ReportDefinition.Sections[61]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection30
        {
            // ReportFooterSection30 at 62 sits between ReportFooterSection29 at 61 and
            // ReportFooterSection28 at 63.
            get { return ReportDefinition.Sections[62]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection28
        {
            get { return ReportDefinition.Sections[63]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection25
        {
            get { return ReportDefinition.Sections[64]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection6
        {
            get { return ReportDefinition.Sections[65]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection49
        {
            get { return ReportDefinition.Sections[66]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4
        {
            get { return ReportDefinition.Sections[67]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection5
        {
            // ReportFooterSection5 at index 68 is the last of the ReportFooter-named run.
            get { return ReportDefinition.Sections[68]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5
        {
            // Section5 at index 69 is the final section. The layout must hold at least 70 sections
            // for every section accessor in this class to have one to return.
            get { return ReportDefinition.Sections[69]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header
        {
            // Parameter accessors read DataDefinition.ParameterFields by position, like the
            // sections do. Reordering the parameters in the layout would move values set through
            // Parameter_Header onto whichever field then sits at index 0.
            get { return DataDefinition.ParameterFields[0]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO
        {
            // Parameter_SNO is the field at index 1.
            get { return DataDefinition.ParameterFields[1]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CSNAME
        {
            // Parameter_CSNAME is the field at index 2.
            get { return DataDefinition.ParameterFields[2]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BILLCOPY
        {
            // Parameter_BILLCOPY is the field at index 3.
            get { return DataDefinition.ParameterFields[3]; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PQRPATH
        {
            // Parameter_PQRPATH is index 4, the highest of the five. A layout with fewer than five
            // parameter fields has no field at this index for the accessor to return.
            get { return DataDefinition.ParameterFields[4]; }
        }
    }
}
