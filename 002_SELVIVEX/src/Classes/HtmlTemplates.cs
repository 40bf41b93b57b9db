/*
 * Holds the HTML fragments from which a handball match statistics report is built: a match header,
 * referees, a legend, the score, per-team player and goalkeeper tables, attack rows, shot
 * breakdowns, goal and court diagrams, a player grid and a footer. The class only stores these
 * strings; nothing here fills or joins them. Each fragment marks a variable spot with an HTML
 * comment such as <!--a_team-->, a token meant to be replaced by value text. A token left in page
 * text is a comment, so it renders as nothing. Tokens that sit inside a tag or attribute are the
 * exception. The templates share no state and can be used in any order.
 */
namespace SELVIVEX.Classes
{
    /// <summary>
    /// A static class with no methods: its twelve members are public static string fields and none
    /// is readonly, so any code in the assembly can assign a different template to one of them, and
    /// every later reader sees the change. Filling a template with String.Replace leaves the field
    /// untouched, because .NET strings are immutable and Replace returns a new string. Every
    /// template starts with \r\n, so templates joined in sequence each begin on a fresh line of the
    /// generated source. Most placeholders inside cells are followed by &amp;nbsp;, so such a cell
    /// still has content when its value is empty.
    /// </summary>
    static class HtmlTemplates
    {
        #region HEADER
        /// <summary>
        /// Report header: an outer two-row table whose left cell spans both rows and holds
        /// &lt;!--logo--&gt;. The right column has the title in its first row and, below it, a
        /// bordered table of five label/value rows. Two of those value cells hold two values each:
        /// &lt;!--match_date--&gt; with &lt;!--match_time--&gt;, and &lt;!--match_location--&gt;
        /// with &lt;!--match_hall--&gt;, joined by &amp;nbsp;. Filling only the first value of a
        /// pair therefore still renders cleanly. The logo cell is 1% wide with nowrap, so it
        /// shrinks to whatever the substituted logo markup needs, and the title column takes the
        /// remaining width.
        /// </summary>
        public static string statHeader =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0' class='table-noborder'>\r\n"+
"  <tr>\r\n"+
"    <td rowspan='2' valign='bottom' width='1%' nowrap style='padding: 0 20px 0 0;'><!--logo--></td>\r\n"+
"    <td align='center'><h1>STATISTIKA ROKOMETNE TEKME</h1></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"  \t<td valign='bottom'>\r\n"+
"    \t<table width='100%' border='0' cellspacing='0' cellpadding='0' class='borders'>\r\n"+
"          <tr class='padding'>\r\n"+
"            <td width='1%' nowrap><b>Vrsta tekme</b></td>\r\n"+
"            <td><!--match_type-->&nbsp;</td>\r\n"+
"          </tr>\r\n"+
"          <tr class='padding'>\r\n"+
"            <td width='1%' nowrap><b>Kategorija</b></td>\r\n"+
"            <td><!--match_category-->&nbsp;</td>\r\n"+
"          </tr>\r\n"+
"          <tr class='padding'>\r\n"+
"            <td width='1%' nowrap><b>Datum in čas igranja</b></td>\r\n"+
"            <td><!--match_date-->&nbsp;<!--match_time--></td>\r\n"+
"          </tr>\r\n"+
"          <tr class='padding'>\r\n"+
"            <td width='1%' nowrap><b>Lokacija igranja</b></td>\r\n"+
"            <td><!--match_location-->&nbsp;<!--match_hall--></td>\r\n"+
"          </tr>\r\n"+
"          <tr class='padding'>\r\n"+
"            <td width='1%' nowrap><b>Obiskovalcev</b></td>\r\n"+
"            <td><!--visitors-->&nbsp;</td>\r\n"+
"          </tr>\r\n"+
"        </table>\r\n"+
"    </td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";

        /// <summary>
        /// Single-row strip with a label cell fixed at 10% width and a value cell where
        /// &lt;!--referees--&gt; sits inside &lt;b&gt;. Everything substituted there is bold,
        /// including any separators placed between several names. Unlike most cells in this class,
        /// the value cell has no &amp;nbsp; fallback, so an empty replacement leaves the cell with
        /// no content at all. The table-noborder and allpadding classes take their look from the
        /// page's stylesheet.
        /// </summary>
        public static string statReferees =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0' class='table-noborder allpadding'>\r\n"+
"<tr>\r\n"+
"    <td width='10%' valign='top'><b>Sodniki:</b></td>\r\n"+
"    <td valign='top'><b><!--referees--></b></td>\r\n"+
"</tr>\r\n"+
"</table>\r\n";

        /// <summary>
        /// Fixed legend with no placeholders, so it can be emitted as is. It is a two-row table:
        /// the first row holds the label cell plus five entries, and the second holds six entries,
        /// so both rows are six cells wide. Each entry pairs a bold abbreviation with its meaning.
        /// The abbreviations are the ones used as column headers in statOverview (6mKN, PR, PN,
        /// RUK, RDK, AS, R7, IŽ, UŽ, BL, P7), so renaming a header there means editing the matching
        /// entry here. Headers such as 7m, 9m, Krilo or 2min have no entry.
        /// </summary>
        public static string statLegend =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0' class='table-noborder allpadding'>\r\n"+
"<tr>\r\n"+
"    <td><b>Legenda:</b></td>\r\n"+
"    <td><b>6mKN</b> -met iz 6m krožnega napadalca</td>\r\n"+
"    <td><b>PR</b> -prodor</td>\r\n"+
"    <td><b>PN</b> -protinapad</td>\r\n"+
"    <td><b>RUK</b> -rumeni karton / opomin</td>\r\n"+
"    <td><b>RDK</b> -rdeči karton / diskvalifikacija</td>\r\n"+
"</tr>\r\n"+
"<tr>\r\n"+
"    <td><b>AS</b> -asistenca</td>\r\n"+
"    <td><b>R7</b> -pridobljena 7m</td>\r\n"+
"    <td><b>IŽ</b> -izgubljena žoga</td>\r\n"+
"    <td><b>UŽ</b> -ukradena žoga</td>\r\n"+
"    <td><b>BL</b> -blokiral</td>\r\n"+
"    <td><b>P7</b> -povzročena 7m</td>\r\n"+
"</tr>\r\n"+
"</table>\r\n";

        /// <summary>
        /// Score block of three rows beside a left cell that spans all three and holds
        /// &lt;!--title--&gt;. Row one places &lt;!--a_team--&gt; and &lt;!--b_team--&gt; in h2 on
        /// either side of a narrow nowrap dash column, and row two does the same with the two
        /// scores. Team A cells are right-aligned and team B cells left-aligned, so both values hug
        /// the dash; filled with Home, Away, 28 and 25 it reads 'Home - Away' over '28 - 25'. The
        /// third row merges the three right-hand columns for &lt;!--scores--&gt;, shown bold and
        /// centred beneath.
        /// </summary>
        public static string statScore =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0'>\r\n"+
"  <tr>\r\n"+
"    <td rowspan='3' valign='top' width='1%' nowrap><!--title-->&nbsp;</td>\r\n"+
"    <td valign='top' align='right' width='50%'><h2>&nbsp;<!--a_team--></h2></td>\r\n"+
"    <td valign='top' width='1%' nowrap><h2>&nbsp;-&nbsp;</h2></td>\r\n"+
"    <td valign='top' align='left' width='50%'><h2><!--b_team-->&nbsp;</h2></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td valign='top' align='right'><h2>&nbsp;<!--a_score--></h2></td>\r\n"+
"    <td valign='top' nowrap><h2>&nbsp;-&nbsp;</h2></td>\r\n"+
"    <td valign='top' align='left'><h2><!--b_score-->&nbsp;</h2></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td valign='top' align='center' colspan='3'>&nbsp;<b><!--scores--></b></td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";
        #endregion

        #region TABLES
        /// <summary>
        /// Per-team table: a heading with &lt;!--team--&gt;, &lt;!--coach--&gt; and
        /// &lt;!--timeouts--&gt;, then one bordered table for field players and goalkeepers. There
        /// are sixteen field rows (suffixes _1 to _16) plus a _tot row, each 22 cells wide, which
        /// fixes the spacer's colspan='22'. &lt;!--toggle67--&gt; and &lt;!--class_hide--&gt; sit
        /// inside tags, so they must be replaced before rendering or those tags break. The shot
        /// group has seven sub-columns, and 7m% is tagged, so toggle67's colspan should be 7 when
        /// tagged cells show and 6 when they are hidden. Goalkeepers use toggle68 (8 or 6, with 7m%
        /// and 9m% tagged) and three rows. Their 13 cells plus a 9-column filler spanning five rows
        /// also make 22.
        /// </summary>
        public static string statOverview =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0'>\r\n"+
"<tr>\r\n"+
"    <td valign='top'><h2><!--team--></h2></td>\r\n"+
"    <td valign='top'><h3>Trener:&nbsp;<!--coach--></h3></td>\r\n"+
"    <td valign='top' align='right'><h3>Time out-ov:&nbsp;<!--timeouts--></h3></td>\r\n"+
"</tr>\r\n"+
"</table>\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0' class='borders allpadding'>\r\n"+
"  <tr>\r\n"+
"    <td rowspan='2'><b>Št.</b></td>\r\n"+
"    <td rowspan='2'><b>Ime</b></td>\r\n"+
"    <td colspan='3' align='center'><b>Skupaj</b></td>\r\n"+
"    <td colspan='<!--toggle67-->' align='center'><b><!-- extended 6|7 -->Vsi zadetki/streli</b></td>\r\n"+
"    <td colspan='4' align='center'><b>Kazni</b></td>\r\n"+
"    <td colspan='3' align='center' <!--class_hide-->><b>Napad</b></td>\r\n"+
"    <td colspan='3' align='center' <!--class_hide-->><b>Obramba</b></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>Zadetki</b></td>\r\n"+
"    <td align='center'><b>Streli</b></td>\r\n"+
"    <td align='center'><b>%</b></td>\r\n"+
"    <td align='center'><b>7m</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>7m%</b></td>\r\n"+
"    <td align='center'><b>6mKN</b></td>\r\n"+
"    <td align='center'><b>Krilo</b></td>\r\n"+
"    <td align='center'><b>PR</b></td>\r\n"+
"    <td align='center'><b>PN</b></td>\r\n"+
"    <td align='center'><b>9m</b></td>\r\n"+
"    <td align='center'><b>RUK</b></td>\r\n"+
"    <td align='center'><b>RDK</b></td>\r\n"+
"    <td align='center'><b>2min</b></td>\r\n"+
"    <td align='center'><b>2+2</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>AS</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>R7</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>IŽ</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>UŽ</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>BL</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>P7</b></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_1-->&nbsp;</td>\r\n"+
"    <td><!--player_1-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_1-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_1-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_1-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_2-->&nbsp;</td>\r\n"+
"    <td><!--player_2-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_2-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_2-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_2-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_3-->&nbsp;</td>\r\n"+
"    <td><!--player_3-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_3-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_3-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_3-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_4-->&nbsp;</td>\r\n"+
"    <td><!--player_4-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_4-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_4-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_4-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_4-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_4-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_4-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_4-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_4-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_4-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_4-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_4-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_5-->&nbsp;</td>\r\n"+
"    <td><!--player_5-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_5-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_5-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_5-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_5-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_5-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_5-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_5-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_5-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_5-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_5-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_5-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_6-->&nbsp;</td>\r\n"+
"    <td><!--player_6-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_6-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_6-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_6-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_6-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_6-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_6-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_6-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_6-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_6-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_6-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_6-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_7-->&nbsp;</td>\r\n"+
"    <td><!--player_7-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_7-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_7-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_7-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_7-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_7-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_7-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_7-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_7-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_7-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_7-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_7-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_8-->&nbsp;</td>\r\n"+
"    <td><!--player_8-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_8-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_8-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_8-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_8-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_8-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_8-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_8-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_8-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_8-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_8-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_8-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_9-->&nbsp;</td>\r\n"+
"    <td><!--player_9-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_9-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_9-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_9-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_9-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_9-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_9-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_9-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_9-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_9-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_9-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_9-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_10-->&nbsp;</td>\r\n"+
"    <td><!--player_10-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_10-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_10-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_10-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_10-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_10-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_10-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_10-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_10-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_10-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_10-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_10-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_11-->&nbsp;</td>\r\n"+
"    <td><!--player_11-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_11-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_11-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_11-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_11-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_11-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_11-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_11-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_11-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_11-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_11-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_11-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_12-->&nbsp;</td>\r\n"+
"    <td><!--player_12-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_12-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_12-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_12-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_12-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_12-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_12-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_12-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_12-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_12-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_12-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_12-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_13-->&nbsp;</td>\r\n"+
"    <td><!--player_13-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_13-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_13-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_13-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_13-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_13-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_13-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_13-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_13-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_13-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_13-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_13-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_14-->&nbsp;</td>\r\n"+
"    <td><!--player_14-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_14-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_14-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_14-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_14-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_14-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_14-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_14-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_14-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_14-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_14-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_14-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_15-->&nbsp;</td>\r\n"+
"    <td><!--player_15-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_15-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_15-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_15-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_15-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_15-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_15-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_15-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_15-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_15-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_15-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_15-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td><!--dress_16-->&nbsp;</td>\r\n"+
"    <td><!--player_16-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg_16-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_16-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_16-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_16-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_16-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_16-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_16-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_16-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_16-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_16-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_16-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td colspan='2'>Skupaj</td>\r\n"+
"    <td align='right'><!--pg_tot-->&nbsp;</td>\r\n"+
"    <td align='right'><!--ps_tot-->&nbsp;</td>\r\n"+
"    <td align='right'><!--pg%_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--7m_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--7m%_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--6m_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--wi_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--bt_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--fb_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--9m_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--yc_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--rc_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--2min_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--22min_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--as_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--r7_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b-_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--b+_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--bl_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--p7_tot-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td colspan='22' style='border:none;'>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td rowspan='2'><b>Št.</b></td>\r\n"+
"    <td rowspan='2'><b>Ime</b></td>\r\n"+
"    <td colspan='3' align='center'><b>Skupaj</b></td>\r\n"+
"    <td colspan='<!--toggle68-->' align='center'><b><!-- extended 6|8 -->Vsi zadetki/streli</b></td>\r\n"+
"    <td colspan='9' rowspan='5' style='border-color:#ffffff;'>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>Obrambe</b></td>\r\n"+
"    <td align='center'><b>Streli</b></td>\r\n"+
"    <td align='center'><b>%</b></td>\r\n"+
"    <td align='center'><b>7m</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>7m%</b></td>\r\n"+
"    <td align='center'><b>6mKN</b></td>\r\n"+
"    <td align='center'><b>Krilo</b></td>\r\n"+
"    <td align='center'><b>PR</b></td>\r\n"+
"    <td align='center'><b>PN</b></td>\r\n"+
"    <td align='center'><b>9m</b></td>\r\n"+
"    <td align='center' <!--class_hide-->><b>9m%</b></td>\r\n"+
"  </tr>\r\n"+
"  <tr class='hide gk_hide_1'>\r\n"+
"    <td><!--gk_dress_1-->&nbsp;</td>\r\n"+
"    <td><!--gk_player_1-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_pd_1-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_ps_1-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_pd%_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_7m_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_7m%_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_6m_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_wi_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_bt_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_fb_1-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_9m_1-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_9m%_1-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr class='hide gk_hide_2'>\r\n"+
"    <td><!--gk_dress_2-->&nbsp;</td>\r\n"+
"    <td><!--gk_player_2-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_pd_2-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_ps_2-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_pd%_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_7m_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_7m%_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_6m_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_wi_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_bt_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_fb_2-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_9m_2-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_9m%_2-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr class='hide gk_hide_3'>\r\n"+
"    <td><!--gk_dress_3-->&nbsp;</td>\r\n"+
"    <td><!--gk_player_3-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_pd_3-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_ps_3-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_pd%_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_7m_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_7m%_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_6m_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_wi_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_bt_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_fb_3-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_9m_3-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_9m%_3-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td colspan='2'>Skupaj</td>\r\n"+
"    <td align='right'><!--gk_pd_tot-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_ps_tot-->&nbsp;</td>\r\n"+
"    <td align='right'><!--gk_pd%_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_7m_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_7m%_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_6m_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_wi_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_bt_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_fb_tot-->&nbsp;</td>\r\n"+
"    <td align='center'><!--gk_9m_tot-->&nbsp;</td>\r\n"+
"    <td align='center' <!--class_hide-->><!--gk_9m%_tot-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";
        #endregion

        //stats sections
        public static string statAttacks =
"\r\n"+
"  <tr>\r\n"+
"    <td width='1%' valign='top'><!--att_team-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_all-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_all%-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_pos-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_pos%-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_fbi-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_fbi%-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_fbm-->&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--att_fbm%-->&nbsp;</td>\r\n"+
"  </tr>\r\n";

        /// <summary>
        /// Shot breakdown by zone, nine columns wide: a row label followed by eight measures whose
        /// placeholders use the prefixes goals_, saves_, missed_, post_, blocked_, total_, total%_
        /// and prop%_. The zone suffix follows the prefix, as in saves_9m or goals_fb. The rows
        /// labelled L/D and L/S/D split the wing and 9m figures into two or three values joined by
        /// '/'. For example, goals_wingl 2 and goals_wingr 3 give '2/3', and three 9m values give
        /// something like '1/4/2'. These split cells have no &amp;nbsp; fallback, so with empty
        /// values they show just '/' or '//'. The last row, Skupaj, carries the _total suffix.
        /// </summary>
        public static string statTeamShots =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0' class='borders'>\r\n"+
"  <tr>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='center'><b>Zadetki</b></td>\r\n"+
"    <td align='center'><b>Ubranjeni</b></td>\r\n"+
"    <td align='center'><b>Zgrešeni</b></td>\r\n"+
"    <td align='center'><b>Vratnice</b></td>\r\n"+
"    <td align='center'><b>Blokirani</b></td>\r\n"+
"    <td align='center'><b>Skupaj</b></td>\r\n"+
"    <td align='center'><b>Skupaj %</b></td>\r\n"+
"    <td align='center'><b>Proporcionalni %</b></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>6m</b></td>\r\n"+
"    <td align='center'><!--goals_6m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--saves_6m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--missed_6m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--post_6m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--blocked_6m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total_6m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total%_6m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--prop%_6m-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>Krilo</b></td>\r\n"+
"    <td align='center'><!--goals_wing-->&nbsp;</td>\r\n"+
"    <td align='center'><!--saves_wing-->&nbsp;</td>\r\n"+
"    <td align='center'><!--missed_wing-->&nbsp;</td>\r\n"+
"    <td align='center'><!--post_wing-->&nbsp;</td>\r\n"+
"    <td align='center'><!--blocked_wing-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total_wing-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total%_wing-->&nbsp;</td>\r\n"+
"    <td align='center'><!--prop%_wing-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>L/D</b></td>\r\n"+
"    <td align='center'><!--goals_wingl-->/<!--goals_wingr--></td>\r\n"+
"    <td align='center'><!--saves_wingl-->/<!--saves_wingr--></td>\r\n"+
"    <td align='center'><!--missed_wingl-->/<!--missed_wingr--></td>\r\n"+
"    <td align='center'><!--post_wingl-->/<!--post_wingr--></td>\r\n"+
"    <td align='center'><!--blocked_wingl-->/<!--blocked_wingr--></td>\r\n"+
"    <td align='center'><!--total_wingl-->/<!--total_wingr--></td>\r\n"+
"    <td align='center'><!--total%_wingl-->/<!--total%_wingr--></td>\r\n"+
"    <td align='center'><!--prop%_wingl-->/<!--prop%_wingr--></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>9m</b></td>\r\n"+
"    <td align='center'><!--goals_9m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--saves_9m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--missed_9m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--post_9m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--blocked_9m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total_9m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total%_9m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--prop%_9m-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>L/S/D</b></td>\r\n"+
"    <td align='center'><!--goals_9ml-->/<!--goals_9mc-->/<!--goals_9mr--></td>\r\n"+
"    <td align='center'><!--saves_9ml-->/<!--saves_9mc-->/<!--saves_9mr--></td>\r\n"+
"    <td align='center'><!--missed_9ml-->/<!--missed_9mc-->/<!--missed_9mr--></td>\r\n"+
"    <td align='center'><!--post_9ml-->/<!--post_9mc-->/<!--post_9mr--></td>\r\n"+
"    <td align='center'><!--blocked_9ml-->/<!--blocked_9mc-->/<!--blocked_9mr--></td>\r\n"+
"    <td align='center'><!--total_9ml-->/<!--total_9mc-->/<!--total_9mr--></td>\r\n"+
"    <td align='center'><!--total%_9ml-->/<!--total%_9mc-->/<!--total%_9mr--></td>\r\n"+
"    <td align='center'><!--prop%_9ml-->/<!--prop%_9mc-->/<!--prop%_9mr--></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>7m</b></td>\r\n"+
"    <td align='center'><!--goals_7m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--saves_7m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--missed_7m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--post_7m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--blocked_7m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total_7m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total%_7m-->&nbsp;</td>\r\n"+
"    <td align='center'><!--prop%_7m-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>PN</b></td>\r\n"+
"    <td align='center'><!--goals_fb-->&nbsp;</td>\r\n"+
"    <td align='center'><!--saves_fb-->&nbsp;</td>\r\n"+
"    <td align='center'><!--missed_fb-->&nbsp;</td>\r\n"+
"    <td align='center'><!--post_fb-->&nbsp;</td>\r\n"+
"    <td align='center'><!--blocked_fb-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total_fb-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total%_fb-->&nbsp;</td>\r\n"+
"    <td align='center'><!--prop%_fb-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>PR</b></td>\r\n"+
"    <td align='center'><!--goals_bt-->&nbsp;</td>\r\n"+
"    <td align='center'><!--saves_bt-->&nbsp;</td>\r\n"+
"    <td align='center'><!--missed_bt-->&nbsp;</td>\r\n"+
"    <td align='center'><!--post_bt-->&nbsp;</td>\r\n"+
"    <td align='center'><!--blocked_bt-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total_bt-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total%_bt-->&nbsp;</td>\r\n"+
"    <td align='center'><!--prop%_bt-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>Skupaj</b></td>\r\n"+
"    <td align='center'><!--goals_total-->&nbsp;</td>\r\n"+
"    <td align='center'><!--saves_total-->&nbsp;</td>\r\n"+
"    <td align='center'><!--missed_total-->&nbsp;</td>\r\n"+
"    <td align='center'><!--post_total-->&nbsp;</td>\r\n"+
"    <td align='center'><!--blocked_total-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total_total-->&nbsp;</td>\r\n"+
"    <td align='center'><!--total%_total-->&nbsp;</td>\r\n"+
"    <td align='center'><!--prop%_total-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";

        /// <summary>
        /// Two stacked tables. The first is a strip of seven columns by two rows holding
        /// &lt;!--player_1--&gt; to &lt;!--player_14--&gt;, each column 14% wide (7 × 14 = 98%).
        /// Rosters of sixteen, as in statOverview, therefore have no slot here for players 15 and
        /// 16. The second table puts &lt;!--team_total--&gt; on the left and &lt;!--gk_total--&gt;
        /// on the right of a 70% middle cell that spans four rows and nests
        /// &lt;!--court_normal--&gt; above &lt;!--court_arrows--&gt;. Below gk_total, the right
        /// column holds &lt;!--gk_1--&gt; to &lt;!--gk_3--&gt;, and a blank cell spanning three
        /// rows fills the left, so every row is three columns wide.
        /// </summary>
        public static string statShotsDistribution =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0'>\r\n"+
"  <tr>\r\n"+
"    <td align='center' valign='bottom' width='14%' class='padding5'><!--player_1-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' width='14%' class='padding5'><!--player_2-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' width='14%' class='padding5'><!--player_3-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' width='14%' class='padding5'><!--player_4-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' width='14%' class='padding5'><!--player_5-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' width='14%' class='padding5'><!--player_6-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' width='14%' class='padding5'><!--player_7-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center' valign='bottom' class='padding5'><!--player_8-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' class='padding5'><!--player_9-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' class='padding5'><!--player_10-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' class='padding5'><!--player_11-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' class='padding5'><!--player_12-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' class='padding5'><!--player_13-->&nbsp;</td>\r\n"+
"    <td align='center' valign='bottom' class='padding5'><!--player_14-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0'>\r\n"+
"  <tr>\r\n"+
"    <td align='center' valign='top' width='14%'><!--team_total-->&nbsp;</td>\r\n"+
"    <td rowspan='4' align='center' valign='top' width='70%'>\r\n"+
"        <table width='100%' border='0' cellspacing='0' cellpadding='0'>\r\n"+
"        <tr>\r\n"+
"            <td align='center' valign='top'><!--court_normal-->&nbsp;</td>\r\n"+
"        </tr>\r\n"+
"        <tr>\r\n"+
"            <td align='center' valign='top'><!--court_arrows-->&nbsp;</td>\r\n"+
"        </tr>\r\n"+
"        </table>\r\n"+
"    </td>\r\n"+
"    <td align='center' valign='top' width='14%'><!--gk_total-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td rowspan='3' align='center' valign='top'>&nbsp;</td>\r\n"+
"    <td align='center' valign='top'><!--gk_1-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center' valign='top'><!--gk_2-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center' valign='top'><!--gk_3-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";

        /// <summary>
        /// Goal diagram for one player. A caption row holds &lt;!--dress--&gt; and
        /// &lt;!--player--&gt;. Below it, a frame of post cells surrounds a three-by-three grid of
        /// goal_tl to goal_br: a 5px top bar spanning four columns, a right post spanning four rows
        /// and a left post spanning three. A final row holds &lt;!--missed--&gt;, &lt;!--post--&gt;
        /// and &lt;!--blocked--&gt;. Every row resolves to five columns; each grid row, for
        /// example, has three cells plus the two posts carried down by rowspan, so changing one
        /// span means rebalancing the others. The &lt;!----&gt; in the post cells are empty
        /// comments, leaving those cells with no visible content.
        /// </summary>
        public static string statGoal =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0' class='borders'>\r\n"+
"  <tr>\r\n"+
"    <td colspan='5' style='border:none;'><!--dress-->&nbsp;<!--player-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td colspan='4' class='post' style='height:5px;'><!----></td>\r\n"+
"    <td rowspan='4' class='post' style='width:5px;'><!----></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td rowspan='3' class='post' style='width:5px;'><!----></td>\r\n"+
"    <td align='center'><!--goal_tl-->&nbsp;</td>\r\n"+
"    <td align='center'><!--goal_tc-->&nbsp;</td>\r\n"+
"    <td align='center'><!--goal_tr-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><!--goal_ml-->&nbsp;</td>\r\n"+
"    <td align='center'><!--goal_mc-->&nbsp;</td>\r\n"+
"    <td align='center'><!--goal_mr-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td align='center'><!--goal_bl-->&nbsp;</td>\r\n"+
"    <td align='center'><!--goal_bc-->&nbsp;</td>\r\n"+
"    <td align='center'><!--goal_br-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td colspan='5' style='border:none;'><!--missed-->&nbsp;<!--post-->&nbsp;<!--blocked-->&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";

        /// <summary>
        /// Court diagram with values laid over a background image. The first table, 600 wide, puts
        /// &lt;!--txt_title--&gt; between &lt;table&gt; and &lt;tr&gt;, so its replacement must be
        /// whole rows or nothing; a row labelling the two halves follows. The second table's
        /// background comes from &lt;!--court_type--&gt; inside an attribute, so that token must
        /// become an image location. The first row sets fourteen columns whose widths add to 600
        /// (27+54+52+20+27+72+96+72+27+20+52+54+27), matching the title table, and every later row
        /// also totals fourteen. Placeholders ending in _a sit in the left half, their _b twins
        /// mirror them on the right, and txt_bt, txt_pt and txt_fb are centred between.
        /// </summary>
        public static string statCourt =
"\r\n"+
"<table width='600' border='0' cellspacing='0' cellpadding='0'>\r\n"+
"  <!--txt_title-->\r\n"+
"  <tr>\r\n"+
"    <td align='center'><b>Napad</b></td><td align='center'><b>Obramba</b></td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n"+
"<table border='0' cellspacing='0' cellpadding='0' class='court' background='<!--court_type-->'>\r\n"+
"  <tr>\r\n"+
"    <td width='27'>&nbsp;</td>\r\n"+
"    <td width='54' align='left' valign='bottom'><!--wingr_a-->&nbsp;</td>\r\n"+
"    <td width='52'>&nbsp;</td>\r\n"+
"    <td width='20'>&nbsp;</td>\r\n"+
"    <td width='27'>&nbsp;</td>\r\n"+
"    <td width='72' align='right' valign='bottom'><!--bt_a-->&nbsp;</td>\r\n"+
"    <td width='96' colspan='2' align='center' valign='bottom'><b><!--txt_bt--></b>&nbsp;</td>\r\n"+
"    <td width='72' align='left' valign='bottom'><!--bt_b-->&nbsp;</td>\r\n"+
"    <td width='27'>&nbsp;</td>\r\n"+
"    <td width='20'>&nbsp;</td>\r\n"+
"    <td width='52' align='right' valign='bottom'>&nbsp;</td>\r\n"+
"    <td width='54' align='right' valign='bottom'><!--wingr_b-->&nbsp;</td>\r\n"+
"    <td width='27'>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='left' valign='middle'><!--9mr_a-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='right' valign='middle'><!--9mr_b-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='left' valign='middle'><!--6m_a-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='left'>&nbsp;</td>\r\n"+
"    <td align='left' valign='middle'><!--9mc_a-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='right' valign='middle'><!--9mc_b-->&nbsp;</td>\r\n"+
"    <td align='right'>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='right' valign='middle'><!--6m_b-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='left' valign='middle'><!--7m_a-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td colspan='4' align='center' valign='middle'><b><!--txt_pt--></b>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='right' valign='middle'><!--7m_b-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='left' valign='middle'><!--9ml_a-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='right' valign='middle'><!--9ml_b-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='left' valign='top'><!--wingl_a-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='right' valign='top'><!--fb_a-->&nbsp;</td>\r\n"+
"    <td colspan='2' align='center' valign='top'><b><!--txt_fb--></b>&nbsp;</td>\r\n"+
"    <td align='left' valign='top'><!--fb_b-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"    <td align='right' valign='top'>&nbsp;</td>\r\n"+
"    <td align='right' valign='top'><!--wingl_b-->&nbsp;</td>\r\n"+
"    <td>&nbsp;</td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";

        /// <summary>
        /// Only a line break. Unlike the other templates it has no markup and no placeholders, so
        /// appending it adds \r\n to the generated source and nothing visible to the page.
        /// </summary>
        public static string statFooter = "\r\n";

        /// <summary>
        /// Grid of player slots under a bold &lt;!--team--&gt; heading that spans four columns. The
        /// sixteen cells &lt;!--player_1--&gt; to &lt;!--player_16--&gt; sit in four rows of four,
        /// each column 25% wide, filled left to right and then down; slot 6, for instance, lands in
        /// row two, column two. The cells use valign='top' and, unlike most templates here, have no
        /// &amp;nbsp; fallback, so a slot replaced by empty text renders as an empty cell. The
        /// sixteen slots match the sixteen field-player rows in statOverview.
        /// </summary>
        public static string statTeamGrid =
"\r\n"+
"<table width='100%' border='0' cellspacing='0' cellpadding='0'>\r\n"+
"  <tr>\r\n"+
"    <td colspan='4'><b><!--team--></b></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td width='25%' valign='top'><!--player_1--></td>\r\n"+
"    <td width='25%' valign='top'><!--player_2--></td>\r\n"+
"    <td width='25%' valign='top'><!--player_3--></td>\r\n"+
"    <td width='25%' valign='top'><!--player_4--></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td valign='top'><!--player_5--></td>\r\n"+
"    <td valign='top'><!--player_6--></td>\r\n"+
"    <td valign='top'><!--player_7--></td>\r\n"+
"    <td valign='top'><!--player_8--></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td valign='top'><!--player_9--></td>\r\n"+
"    <td valign='top'><!--player_10--></td>\r\n"+
"    <td valign='top'><!--player_11--></td>\r\n"+
"    <td valign='top'><!--player_12--></td>\r\n"+
"  </tr>\r\n"+
"  <tr>\r\n"+
"    <td valign='top'><!--player_13--></td>\r\n"+
"    <td valign='top'><!--player_14--></td>\r\n"+
"    <td valign='top'><!--player_15--></td>\r\n"+
"    <td valign='top'><!--player_16--></td>\r\n"+
"  </tr>\r\n"+
"</table>\r\n";
    }
}
