/*
 * Wraps the GT3-B22.rpt layout embedded in the assembly as a typed Crystal Reports document and
 * gives named access to its sections and parameter fields. Each section property reads
 * ReportDefinition.Sections at a fixed position, and each parameter property reads
 * DataDefinition.ParameterFields at a fixed position, so a name is only as right as its position
 * in the loaded layout. The 66 section properties cover positions 0 through 65 exactly once, and
 * the five parameter properties cover 0 through 4. The layout itself is located through
 * ResourceName and FullResourceName, and NewGenerator, ResourceName and FullResourceName all
 * ignore assignments.
 */
namespace POS.NORVENO
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Every index here depends on the section and parameter order stored in the .rpt, so
    /// reordering, adding or removing sections or parameters in the layout shifts them. Each
    /// property must be rechecked after such a change.
    /// </summary>
    public class GT3_B22 : ReportClass
    {
        public GT3_B22()
        {
        }

        /// <summary>
        /// Like every accessor here, it is hidden from the property grid and from designer
        /// serialization, so it never appears in generated initialisation code.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection2
        {
            get
            {
                // Position 15 comes right after DetailSection3 at 14, so the two detail-named
                // sections sit in reverse suffix order. Section4 at 16 follows them.
                return this.ReportDefinition.Sections[15];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section DetailSection3
        {
            get
            {
                return this.ReportDefinition.Sections[14];
            }
        }

        /// <summary>
        /// NewGenerator is fixed at true, and because the setter is empty, assigning false has no
        /// effect.
        /// </summary>
        public override bool NewGenerator
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection2
        {
            get
            {
                // 0x0c is 12, the end of the page-header-named block 5–12 and just before Section3
                // at 13. Suffixes don't follow position: PageHeaderSection2 is last and
                // PageHeaderSection4 first.
                return this.ReportDefinition.Sections[0x0c];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection3
        {
            get
            {
                // Position 10 places this between PageHeaderSection9 (9) and PageHeaderSection6
                // (11).
                return this.ReportDefinition.Sections[10];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection4
        {
            get
            {
                // Position 5 opens the page-header-named block, directly after Section2 at 4.
                return this.ReportDefinition.Sections[5];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection5
        {
            get
            {
                return this.ReportDefinition.Sections[6];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection6
        {
            get
            {
                // Position 11 lies between PageHeaderSection3 (10) and PageHeaderSection2 (12).
                return this.ReportDefinition.Sections[11];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection7
        {
            get
            {
                // PageHeaderSection7, 8 and 9 take positions 7, 8 and 9, the only stretch where a
                // page-header suffix equals its index.
                return this.ReportDefinition.Sections[7];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection8
        {
            get
            {
                return this.ReportDefinition.Sections[8];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section PageHeaderSection9
        {
            get
            {
                return this.ReportDefinition.Sections[9];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_BILLCOPY
        {
            get
            {
                // This is the fourth parameter field (index 3). Parameter positions run 0 through
                // 4, so the report must define at least five parameters before Parameter_PQRPATH
                // resolves.
                return base.DataDefinition.ParameterFields[3];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_CSNAME
        {
            get
            {
                // Index 2 sits between Parameter_SNO (1) and Parameter_BILLCOPY (3).
                return base.DataDefinition.ParameterFields[2];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_Header
        {
            get
            {
                // Index 0 is the first parameter field, and the properties don't follow
                // alphabetical order, so each must be matched by position.
                return base.DataDefinition.ParameterFields[0];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_PQRPATH
        {
            get
            {
                // Index 4 is the highest parameter position read, which makes this getter the
                // first to fail if the layout loses a parameter.
                return base.DataDefinition.ParameterFields[4];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter_SNO
        {
            get
            {
                // Index 1 is the second parameter field, directly after Parameter_Header.
                return base.DataDefinition.ParameterFields[1];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection10
        {
            get
            {
                // 0x26 is 38. ReportFooterSection21 at 39 separates it from ReportFooterSection11
                // at 40.
                return this.ReportDefinition.Sections[0x26];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection11
        {
            get
            {
                // The decimal 40 and the hex literals nearby index the same collection, so 40 here
                // equals 0x28.
                return this.ReportDefinition.Sections[40];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection12
        {
            get
            {
                // 0x2a is 42, with ReportFooterSection22 at 41 and ReportFooterSection23 at 43 on
                // either side.
                return this.ReportDefinition.Sections[0x2a];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection13
        {
            get
            {
                // 0x12 is 18, the second footer-named position, right after ReportFooterSection31
                // at 17.
                return this.ReportDefinition.Sections[0x12];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection14
        {
            get
            {
                return this.ReportDefinition.Sections[20];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection15
        {
            get
            {
                // 0x2d is 45, between ReportFooterSection24 (44) and ReportFooterSection25 (46).
                return this.ReportDefinition.Sections[0x2d];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection16
        {
            get
            {
                // 0x1c is 28, between ReportFooterSection3 (27) and ReportFooterSection32 (29).
                return this.ReportDefinition.Sections[0x1c];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection17
        {
            get
            {
                // 0x16 is 22, followed by ReportFooterSection7 at 23 and ReportFooterSection39 at
                // 24.
                return this.ReportDefinition.Sections[0x16];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection18
        {
            get
            {
                // 0x23 is 35, between ReportFooterSection8 (34) and ReportFooterSection9 (36).
                return this.ReportDefinition.Sections[0x23];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection19
        {
            get
            {
                // 0x30 is 48, one past ReportFooterSection2 at 47.
                return this.ReportDefinition.Sections[0x30];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection2
        {
            get
            {
                // 0x2f is 47. The lowest footer suffix points far into the footer-named run 17–64,
                // so a suffix tells nothing about a section's position.
                return this.ReportDefinition.Sections[0x2f];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection20
        {
            get
            {
                // 0x25 is 37, followed by ReportFooterSection10 at 38.
                return this.ReportDefinition.Sections[0x25];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection21
        {
            get
            {
                // 0x27 is 39.
                return this.ReportDefinition.Sections[0x27];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection22
        {
            get
            {
                // 0x29 is 41.
                return this.ReportDefinition.Sections[0x29];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection23
        {
            get
            {
                // 0x2b is 43, followed by ReportFooterSection24 written as decimal 44.
                return this.ReportDefinition.Sections[0x2b];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection24
        {
            get
            {
                return this.ReportDefinition.Sections[44];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection25
        {
            get
            {
                // 0x2e is 46.
                return this.ReportDefinition.Sections[0x2e];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection26
        {
            get
            {
                // 0x20 is 32, one after ReportFooterSection27 at 31, so these two neighbouring
                // suffixes appear in reverse order.
                return this.ReportDefinition.Sections[0x20];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection27
        {
            get
            {
                // 0x1f is 31.
                return this.ReportDefinition.Sections[0x1f];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection28
        {
            get
            {
                // Decimal 60 sits between ReportFooterSection30 (59) and ReportFooterSection6
                // (61).
                return this.ReportDefinition.Sections[60];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection29
        {
            get
            {
                // 0x3a is 58, followed by ReportFooterSection30 at 59 and ReportFooterSection28 at
                // 60.
                return this.ReportDefinition.Sections[0x3a];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection3
        {
            get
            {
                // 0x1b is 27.
                return this.ReportDefinition.Sections[0x1b];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection30
        {
            get
            {
                return this.ReportDefinition.Sections[0x3b];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection31
        {
            get
            {
                // 0x11 is 17, the first footer-named position. Every position from 17 to 64
                // belongs to a ReportFooterSection property.
                return this.ReportDefinition.Sections[0x11];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection32
        {
            get
            {
                // 0x1d is 29, followed by ReportFooterSection45 at 30.
                return this.ReportDefinition.Sections[0x1d];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection33
        {
            get
            {
                // 0x31 is 49. ReportFooterSection33 through 36 then run in order over 49 to 52.
                return this.ReportDefinition.Sections[0x31];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection34
        {
            get
            {
                return this.ReportDefinition.Sections[50];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection35
        {
            get
            {
                // 0x33 is 51.
                return this.ReportDefinition.Sections[0x33];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection36
        {
            get
            {
                // 0x34 is 52.
                return this.ReportDefinition.Sections[0x34];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection37
        {
            get
            {
                // 0x36 is 54, one after ReportFooterSection38 at 53, so suffixes 37 and 38 are
                // swapped relative to position.
                return this.ReportDefinition.Sections[0x36];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection38
        {
            get
            {
                // 0x35 is 53.
                return this.ReportDefinition.Sections[0x35];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection39
        {
            get
            {
                // 0x18 is 24. ReportFooterSection39, 40 and 41 then cover 24, 25 and 26 in order.
                return this.ReportDefinition.Sections[0x18];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection4
        {
            get
            {
                // 0x3f is 63, the second-to-last footer-named position.
                return this.ReportDefinition.Sections[0x3f];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection40
        {
            get
            {
                // 0x19 is 25.
                return this.ReportDefinition.Sections[0x19];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection41
        {
            get
            {
                // 0x1a is 26.
                return this.ReportDefinition.Sections[0x1a];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection42
        {
            get
            {
                // 0x13 is 19.
                return this.ReportDefinition.Sections[0x13];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection43
        {
            get
            {
                // 0x15 is 21, between ReportFooterSection14 (20) and ReportFooterSection17 (22).
                return this.ReportDefinition.Sections[0x15];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection44
        {
            get
            {
                // 0x21 is 33.
                return this.ReportDefinition.Sections[0x21];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection45
        {
            get
            {
                // Decimal 30 is 0x1e.
                return this.ReportDefinition.Sections[30];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection46
        {
            get
            {
                // 0x37 is 55, followed by ReportFooterSection48 at 56 and ReportFooterSection47 at
                // 57, another swapped pair.
                return this.ReportDefinition.Sections[0x37];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection47
        {
            get
            {
                // 0x39 is 57.
                return this.ReportDefinition.Sections[0x39];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection48
        {
            get
            {
                // 0x38 is 56.
                return this.ReportDefinition.Sections[0x38];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection49
        {
            get
            {
                // Decimal 62 sits between ReportFooterSection6 (61) and ReportFooterSection4 (63).
                return this.ReportDefinition.Sections[62];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection5
        {
            get
            {
                // 0x40 is 64, the last footer-named position, directly before Section5 at 65.
                return this.ReportDefinition.Sections[0x40];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection6
        {
            get
            {
                // 0x3d is 61.
                return this.ReportDefinition.Sections[0x3d];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection7
        {
            get
            {
                // 0x17 is 23.
                return this.ReportDefinition.Sections[0x17];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection8
        {
            get
            {
                // 0x22 is 34.
                return this.ReportDefinition.Sections[0x22];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportFooterSection9
        {
            get
            {
                // 0x24 is 36.
                return this.ReportDefinition.Sections[0x24];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection2
        {
            get
            {
                // Position 3 ends the report-header-named block 0–3, and Section2 follows at 4.
                return this.ReportDefinition.Sections[3];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection3
        {
            get
            {
                // Position 0 is the first section, so the header suffix 3 does not mean the third
                // section.
                return this.ReportDefinition.Sections[0];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection4
        {
            get
            {
                // Position 1 is held by ReportHeaderSection4, and ReportHeaderSection5 follows at
                // 2.
                return this.ReportDefinition.Sections[1];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section ReportHeaderSection5
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }

        /// <summary>
        /// This is the file name of the embedded layout, and FullResourceName prefixes it with the
        /// namespace. Renaming the .rpt means updating both strings, and the empty setter ignores
        /// assignments.
        /// </summary>
        public override string ResourceName
        {
            get
            {
                return "GT3-B22.rpt";
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section2
        {
            get
            {
                // Position 4 separates the report-header-named block 0–3 from the
                // page-header-named block 5–12.
                return this.ReportDefinition.Sections[4];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section3
        {
            get
            {
                // Position 13 lies between PageHeaderSection2 at 12 and DetailSection3 at 14.
                return this.ReportDefinition.Sections[13];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section4
        {
            get
            {
                // 0x10 is 16, between the detail-named pair (14–15) and the first footer-named
                // section at 17.
                return this.ReportDefinition.Sections[0x10];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Section Section5
        {
            get
            {
                // 0x41 is 65, the highest position any property reads, so the loaded layout needs
                // at least 66 sections for this getter to succeed.
                return this.ReportDefinition.Sections[0x41];
            }
        }

        public override string FullResourceName
        {
            get
            {
                // This is the namespace plus the file name, and the embedded layout is found by
                // this string. Moving the namespace or renaming the resource breaks loading unless
                // the string changes too.
                return "POS.NORVENO.GT3-B22.rpt";
            }
            set
            {
            }
        }
    }
}
