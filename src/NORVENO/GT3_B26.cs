/*
 * Exposes a Crystal Reports layout embedded in the assembly as a typed ReportClass, so callers can
 * reach its sections and parameter fields by property name instead of by position. The two
 * resource-name overrides give the fixed name of that embedded layout. Each section or parameter
 * property just indexes into a collection built from the loaded layout, reading it again on every
 * call. Each index is tied to the item's position in the layout, so reordering, adding or removing
 * sections or parameters in the .rpt file means renumbering the matching properties here.
 */
using System.ComponentModel;

using CrystalDecisions.CrystalReports.Engine;

using CrystalDecisions.ReportSource;

using CrystalDecisions.Shared;



namespace POS.NORVENO

{
  /// <summary>

  /// Summary description for GT3_B26.

  /// </summary>

  public   class GT3_B26 : ReportClass

  {



     /// <summary>
     /// Does no setup of its own; the layout and its section and parameter collections come through
     /// ReportClass, which works from the resource names below.
     /// </summary>
     public GT3_B26()

      {

      }

        /// <summary>
        /// Short file name of the layout; FullResourceName carries the same file name with the
        /// namespace prefix, and the two must name the same file.
        /// </summary>
        public override string ResourceName

        {

            get

            {

                // A constant, so every instance reports the same layout and no caller can point it
                // elsewhere.
                return "GT3-B26.rpt";

            }

            // An assigned value is dropped, so reading the property after a set still yields the
            // constant above.
            set

            {

                // Do nothing as resource name is fixed.

            } // end-set

        } // end-property



        /// <summary>
        /// Pinned to true for every instance, whatever a caller or designer assigns.
        /// </summary>
        public override bool NewGenerator

        {

            get

            {

                // Returned unconditionally; there is no backing field for a setter to change.
                return true;

            }

            // Ignoring the value keeps the getter's answer fixed even when a designer or caller
            // writes to the property.
            set

            {

                // Do nothing as NewGenerator is always true

            }

        }



        /// <summary>
        /// Namespace-qualified name of the embedded layout: the namespace prefix followed by the
        /// same file name ResourceName returns.
        /// </summary>
        public override string FullResourceName

        {

            get

            {

                // If the namespace or the .rpt file is renamed, this string must change with it so
                // it still matches the embedded resource's name exactly, dash included.
                return "POS.NORVENO.GT3-B26.rpt";

            }

            // Ignored for the same reason as ResourceName's setter: the name stays constant for
            // the life of the instance.
            set

            {

                // Do nothing as resource name is fixed.

            } // end-set

        } // end-property



            /// <summary>
            /// Browsable(false) keeps the property out of the property grid and Hidden stops the
            /// designer from writing it into serialized code; the same pair sits on every section
            /// and parameter property below.
            /// </summary>
            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection3

            {

                // Reads the live collection on each call and stores nothing, so it always reflects
                // the layout currently loaded.
                get

                {

                    // Position 0 is the first section in the layout. The name ends in 3 while
                    // ReportHeaderSection2 sits at position 4, so the numbers in these names do
                    // not follow layout order.
                    return ReportDefinition.Sections[0] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection4

            {

                get

                {

                    // Position 1, the second section; the ReportHeader-named properties occupy
                    // positions 0 through 4.
                    return ReportDefinition.Sections[1] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection5

            {

                get

                {

                    // Position 2. Example: inserting one section above this one in the .rpt file
                    // would leave this property returning the section that was at position 1.
                    return ReportDefinition.Sections[2] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection6

            {

                get

                {

                    // Position 3, the fourth section of the layout.
                    return ReportDefinition.Sections[3] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection2

            {

                get

                {

                    // ReportHeaderSection2 is at position 4, after the properties numbered 3 to 6,
                    // so look a section up by this property rather than by guessing its position
                    // from its number.
                    return ReportDefinition.Sections[4] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section Section2

            {

                get

                {

                    // Position 5 falls between the ReportHeader-named run and the PageHeader-named
                    // run that starts at 6.
                    return ReportDefinition.Sections[5] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection4

            {

                get

                {

                    // Position 6 opens the PageHeader-named run, which covers positions 6 through
                    // 13 in the order 4, 5, 7, 8, 9, 3, 6, 2.
                    return ReportDefinition.Sections[6] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection5

            {

                get

                {

                    // Position 7, the second of the PageHeader-named properties.
                    return ReportDefinition.Sections[7] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection7

            {

                get

                {

                    // Position 8; there is no PageHeaderSection1 among these properties, so the
                    // names cannot be used as offsets.
                    return ReportDefinition.Sections[8] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection8

            {

                get

                {

                    // Position 9, the tenth section of the layout.
                    return ReportDefinition.Sections[9] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection9

            {

                get

                {

                    // Position 10, the eleventh section.
                    return ReportDefinition.Sections[10] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection3

            {

                get

                {

                    // Position 11, although its name sorts before the properties at 6 through 10.
                    return ReportDefinition.Sections[11] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection6

            {

                get

                {

                    // Position 12, the thirteenth section.
                    return ReportDefinition.Sections[12] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection2

            {

                get

                {

                    // Position 13 closes the PageHeader-named run; the name ending in 2 comes last
                    // here, just as ReportHeaderSection2 ends its run.
                    return ReportDefinition.Sections[13] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section Section3

            {

                get

                {

                    // Position 14 sits between the PageHeader-named run and the two Detail-named
                    // properties.
                    return ReportDefinition.Sections[14] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section DetailSection3

            {

                get

                {

                    // DetailSection3 is at 15 and DetailSection2 at 16, so as with the other
                    // groups the higher number comes first.
                    return ReportDefinition.Sections[15] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section DetailSection2

            {

                get

                {

                    // Position 16, directly after DetailSection3.
                    return ReportDefinition.Sections[16] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section Section4

            {

                get

                {

                    // Position 17, the last section before the long ReportFooter-named run.
                    return ReportDefinition.Sections[17] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection31

            {

                get

                {

                    // Position 18 opens the ReportFooter-named run, which covers positions 18
                    // through 65: 48 properties whose name numbers 2 through 49 each appear once
                    // but in no numeric order.
                    return ReportDefinition.Sections[18] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection13

            {

                get

                {

                    // Position 19; ReportFooterSection13 follows ReportFooterSection31 in layout
                    // order.
                    return ReportDefinition.Sections[19] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection42

            {

                get

                {

                    // Position 20, the twenty-first section.
                    return ReportDefinition.Sections[20] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection14

            {

                get

                {

                    // Position 21, the twenty-second section.
                    return ReportDefinition.Sections[21] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection43

            {

                get

                {

                    // Position 22, the twenty-third section.
                    return ReportDefinition.Sections[22] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection17

            {

                get

                {

                    // Position 23; the index here is 5 more than the run's start at 18.
                    return ReportDefinition.Sections[23] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection7

            {

                get

                {

                    // Position 24, the twenty-fifth section.
                    return ReportDefinition.Sections[24] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection39

            {

                get

                {

                    // Position 25, the twenty-sixth section.
                    return ReportDefinition.Sections[25] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection40

            {

                get

                {

                    // Position 26, the twenty-seventh section.
                    return ReportDefinition.Sections[26] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection41

            {

                get

                {

                    // Position 27, the twenty-eighth section.
                    return ReportDefinition.Sections[27] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection3

            {

                get

                {

                    // Position 28, although ReportFooterSection3 has one of the lowest name
                    // numbers in the run.
                    return ReportDefinition.Sections[28] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection16

            {

                get

                {

                    // Position 29, the thirtieth section.
                    return ReportDefinition.Sections[29] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection32

            {

                get

                {

                    // Position 30, the thirty-first section.
                    return ReportDefinition.Sections[30] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection45

            {

                get

                {

                    // Position 31, the thirty-second section.
                    return ReportDefinition.Sections[31] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection27

            {

                get

                {

                    // Position 32; ReportFooterSection27 sits before ReportFooterSection26 in the
                    // layout.
                    return ReportDefinition.Sections[32] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection26

            {

                get

                {

                    // Position 33, the thirty-fourth section.
                    return ReportDefinition.Sections[33] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection44

            {

                get

                {

                    // Position 34, the thirty-fifth section.
                    return ReportDefinition.Sections[34] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection8

            {

                get

                {

                    // Position 35, the thirty-sixth section.
                    return ReportDefinition.Sections[35] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection18

            {

                get

                {

                    // Position 36, the thirty-seventh section.
                    return ReportDefinition.Sections[36] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection9

            {

                get

                {

                    // Position 37, the thirty-eighth section.
                    return ReportDefinition.Sections[37] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection20

            {

                get

                {

                    // Position 38, the thirty-ninth section.
                    return ReportDefinition.Sections[38] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection10

            {

                get

                {

                    // Position 39, the fortieth section.
                    return ReportDefinition.Sections[39] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection21

            {

                get

                {

                    // Position 40, the forty-first section.
                    return ReportDefinition.Sections[40] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection11

            {

                get

                {

                    // Position 41, the forty-second section.
                    return ReportDefinition.Sections[41] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection22

            {

                get

                {

                    // Position 42, the forty-third section.
                    return ReportDefinition.Sections[42] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection12

            {

                get

                {

                    // Position 43, the forty-fourth section.
                    return ReportDefinition.Sections[43] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection23

            {

                get

                {

                    // Position 44, the forty-fifth section.
                    return ReportDefinition.Sections[44] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection24

            {

                get

                {

                    // Position 45, the forty-sixth section.
                    return ReportDefinition.Sections[45] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection15

            {

                get

                {

                    // Position 46, the forty-seventh section.
                    return ReportDefinition.Sections[46] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection25

            {

                get

                {

                    // Position 47, the forty-eighth section.
                    return ReportDefinition.Sections[47] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2

            {

                get

                {

                    // Position 48, even though ReportFooterSection2 has the lowest name number in
                    // the run.
                    return ReportDefinition.Sections[48] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection19

            {

                get

                {

                    // Position 49, the fiftieth section.
                    return ReportDefinition.Sections[49] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection33

            {

                get

                {

                    // Position 50, the fifty-first section.
                    return ReportDefinition.Sections[50] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection34

            {

                get

                {

                    // Position 51, the fifty-second section.
                    return ReportDefinition.Sections[51] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection35

            {

                get

                {

                    // Position 52, the fifty-third section.
                    return ReportDefinition.Sections[52] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection36

            {

                get

                {

                    // Position 53, the fifty-fourth section.
                    return ReportDefinition.Sections[53] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection38

            {

                get

                {

                    // Position 54; ReportFooterSection38 comes before ReportFooterSection37 in
                    // layout order.
                    return ReportDefinition.Sections[54] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection37

            {

                get

                {

                    // Position 55, the fifty-sixth section.
                    return ReportDefinition.Sections[55] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection46

            {

                get

                {

                    // Position 56, the fifty-seventh section.
                    return ReportDefinition.Sections[56] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection48

            {

                get

                {

                    // Position 57; ReportFooterSection48 comes before ReportFooterSection47.
                    return ReportDefinition.Sections[57] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection47

            {

                get

                {

                    // Position 58, the fifty-ninth section.
                    return ReportDefinition.Sections[58] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection29

            {

                get

                {

                    // Position 59, the sixtieth section.
                    return ReportDefinition.Sections[59] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection30

            {

                get

                {

                    // Position 60, the sixty-first section.
                    return ReportDefinition.Sections[60] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection28

            {

                get

                {

                    // Position 61, the sixty-second section.
                    return ReportDefinition.Sections[61] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection6

            {

                get

                {

                    // Position 62, the sixty-third section.
                    return ReportDefinition.Sections[62] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection49

            {

                get

                {

                    // Position 63; ReportFooterSection49 has the highest name number in the run.
                    return ReportDefinition.Sections[63] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection4

            {

                get

                {

                    // Position 64, the second-to-last ReportFooter-named property.
                    return ReportDefinition.Sections[64] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection5

            {

                get

                {

                    // Position 65 closes the ReportFooter-named run.
                    return ReportDefinition.Sections[65] ;

                }

            }



            [Browsable(false)]

            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

            public CrystalDecisions.CrystalReports.Engine.Section Section5

            {

                get

                {

                    // Position 66 is the highest section index used, so the loaded layout must
                    // contain at least 67 sections for every property here to resolve.
                    return ReportDefinition.Sections[66] ;

                }

            }


        /// <summary>
        /// The parameter properties use the same positional scheme against
        /// DataDefinition.ParameterFields, at positions 0 through 4; adding, removing or reordering
        /// parameters in the layout means updating these indices to match.
        /// </summary>
        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public CrystalDecisions.Shared.IParameterField Parameter_Header

        {

            // Returns the field through the IParameterField interface and, like the section
            // getters, reads the collection again on each call.
            get

            {

                // Position 0, the first parameter field defined in the layout.
                return DataDefinition.ParameterFields[0];

            }

        }

        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public CrystalDecisions.Shared.IParameterField Parameter_SNO

        {

            get

            {

                // Position 1, the second parameter field.
                return DataDefinition.ParameterFields[1];

            }

        }

        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public CrystalDecisions.Shared.IParameterField Parameter_CSNAME

        {

            get

            {

                // Position 2, the third parameter field.
                return DataDefinition.ParameterFields[2];

            }

        }

        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public CrystalDecisions.Shared.IParameterField Parameter_BILLCOPY

        {

            get

            {

                // Position 3, the fourth parameter field.
                return DataDefinition.ParameterFields[3];

            }

        }

        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public CrystalDecisions.Shared.IParameterField Parameter_PQRPATH

        {

            get

            {

                // Position 4 is the highest parameter index used, so the layout must define at
                // least five parameter fields.
                return DataDefinition.ParameterFields[4];

            }

        }





  }

}
