/*
 * Declares nine plain data classes with upper-case public auto-properties and no logic, validation
 * or constructors beyond the default. Several property names recur across classes, such as ITEMID,
 * SUBITEMID, CATCODE, COSTID, TAGNO and HSN. No class refers to another, so records can be linked
 * only by matching these values. The same name can have different types: ITEMID is int in
 * ITEMMAST, int? in SUBITEMMAST, DISCMASTER and SPRETURN, and string in SPREQUEST. Only a few
 * numeric properties are non-nullable; the rest are nullable, so an absent value stays null
 * instead of becoming 0.
 */
using System;

namespace DALRITIX.Model
{
    #region ITEMMAST
    /// <summary>
    /// A new instance starts with every string and nullable property null and ITEMID at 0, so code
    /// that reads it must handle null on every property except that one.
    /// </summary>
    public class ITEMMAST
    {

        public string METALID { get; set; }

        public string CATCODE { get; set; }

        /// <summary>
        /// Because ITEMID is a plain int, an instance whose ITEMID was never assigned holds 0, and
        /// that cannot be told apart from a real 0.
        /// </summary>
        public int ITEMID { get; set; }

        public string ITEMNAME { get; set; }

        public string SHORTNAME { get; set; }

        public string STOCKTYPE { get; set; }

        /// <summary>
        /// SUBITEM is a string, and this class has no SUBITEMID property; the numeric SUBITEMID
        /// exists only on SUBITEMMAST, DISCMASTER and SPRETURN.
        /// </summary>
        public string SUBITEM { get; set; }

        public string CALTYPE { get; set; }

        public string VALUEADDEDTYPE { get; set; }

        public string TABLECODE { get; set; }

        public string STUDDEDSTONE { get; set; }

        public string SIZESTOCK { get; set; }

        public string TAXINCLUCIVE { get; set; }

        public string RATEGET { get; set; }

        public string GROSSNETWTDIFF { get; set; }

        public string OTHCHARGE { get; set; }

        public string MULTIMETAL { get; set; }

        public Nullable<int> DEFAULTCOUNTER { get; set; }

        public string STOCKREPORT { get; set; }

        /// <summary>
        /// ACTIVE is text, not bool, here and on DISCMASTER, SUBITEMMAST, EMPMASTER, CATEGORY and
        /// COSTCENTRE, so a check compares strings with ordinary case-sensitive equality, and a
        /// null value matches no literal.
        /// </summary>
        public string ACTIVE { get; set; }

        public Nullable<int> ITEMGROUP { get; set; }

        public string RANGESTOCK { get; set; }

        public string TAGTYPE { get; set; }

        /// <summary>
        /// STARTTAG, ENDTAGNO and CURRENTTAGNO are strings, so comparing them orders by text: "10"
        /// sorts before "9" unless each is parsed to a number first.
        /// </summary>
        public string STARTTAG { get; set; }

        public string ENDTAGNO { get; set; }

        public string CURRENTTAGNO { get; set; }

        public string FOCUSPIECE { get; set; }

        public Nullable<int> NOOFPIECE { get; set; }

        public Nullable<int> TAGPRINTSTYLE { get; set; }

        /// <summary>
        /// Fractional values such as rates use decimal? rather than double, so they keep exact
        /// decimal digits; passing one to DoubleExtensions.Clamp needs a null check and a cast to
        /// double.
        /// </summary>
        public Nullable<decimal> METALRATE { get; set; }

        public Nullable<decimal> PIECERATE { get; set; }

        public Nullable<decimal> PIECERATE_PUR { get; set; }

        public string STUDDED { get; set; }

        public string STONEUNIT { get; set; }

        public string DIASTONE { get; set; }

        public string BEEDS { get; set; }

        public string AUTOGENERATOR { get; set; }

        /// <summary>
        /// USERID, UPDATED and UPTIME appear together here and on DISCMASTER, SUBITEMMAST,
        /// EMPMASTER, ITEMTYPE and COSTCENTRE; CATEGORY has only the two DateTime? members.
        /// </summary>
        public Nullable<int> USERID { get; set; }

        /// <summary>
        /// UPDATED and UPTIME are separate DateTime? values, and nothing here combines them or
        /// keeps them consistent with each other.
        /// </summary>
        public Nullable<System.DateTime> UPDATED { get; set; }

        public Nullable<System.DateTime> UPTIME { get; set; }

        /// <summary>
        /// STYLENO is a string while CURRENT_STYLENO is int?, so comparing the two needs parsing
        /// and a null check.
        /// </summary>
        public string STYLENO { get; set; }

        public string STYLECODE { get; set; }

        public Nullable<int> CURRENT_STYLENO { get; set; }

        public string ASSORTED { get; set; }

        public Nullable<decimal> PURTOUCH { get; set; }

        public Nullable<decimal> GRSWT { get; set; }

        public Nullable<decimal> MARGINPER { get; set; }

        public Nullable<decimal> MARGINVALUE { get; set; }

        public Nullable<decimal> GIFTVALUE { get; set; }

        public string MCCALC { get; set; }

        /// <summary>
        /// COMPANYID is a string here and on COSTCENTRE, so ids such as "01" and "1" stay distinct.
        /// </summary>
        public string COMPANYID { get; set; }

        public string ALLOWZEROPCS { get; set; }

        public string FIXEDVA { get; set; }

        public string BOOKSTOCK { get; set; }

        public string EXTRAWT { get; set; }

        public string PCTFILE { get; set; }

        /// <summary>
        /// OLDCATCODE and OLDITEMID are independent of CATCODE and ITEMID; setting one pair does
        /// not change the other.
        /// </summary>
        public string OLDCATCODE { get; set; }

        public Nullable<int> OLDITEMID { get; set; }

        public string MARGINIDS { get; set; }

        public Nullable<decimal> DISCFIXPER { get; set; }

        public Nullable<decimal> DISCPERGM { get; set; }

        public Nullable<decimal> DISCVAPER { get; set; }

        public string TAGVALID { get; set; }

        public string MCASVAPER { get; set; }

        public string MAINTAIN4C { get; set; }

        public string VIEW4C { get; set; }

        public Nullable<decimal> NETWTPER { get; set; }

        public Nullable<decimal> SALTOUCH { get; set; }

        public string ZEROWASTAGE { get; set; }

        public string TAGLOCK { get; set; }

        public string VALUECALC { get; set; }

        public string STUDDEDUCT { get; set; }

        public string SETITEM { get; set; }

        /// <summary>
        /// HSN is a string here, on SUBITEMMAST and on CATEGORY, and the classes do not link these,
        /// so each copy is set and read on its own.
        /// </summary>
        public string HSN { get; set; }

        public string ADDMAST { get; set; }

        /// <summary>
        /// REGIONID and VARIETYID are int? here and on SUBITEMMAST.
        /// </summary>
        public Nullable<int> REGIONID { get; set; }

        public Nullable<int> VARIETYID { get; set; }

        public string EMIITEM { get; set; }

    }
    #endregion

    #region DISCMASTER
    /// <summary>
    /// Every numeric member of DISCMASTER is nullable, including DISCID, so a fresh instance has no
    /// id at all, and ITEMID, SUBITEMID and ITEMCTRID can each be null independently.
    /// </summary>
    public class DISCMASTER
    {

        public Nullable<int> DISCID { get; set; }

        public string TYPE { get; set; }

        public string DISCGROUP { get; set; }

        public string METAL { get; set; }

        public Nullable<int> ITEMID { get; set; }

        public Nullable<int> SUBITEMID { get; set; }

        /// <summary>
        /// Several members come as PER/AMT pairs, such as FINALAMTPER/FINALAMT,
        /// STUDSTNPER/STUDSTNAMT and STUDDIAPER/STUDDIAAMT. Each is an independent decimal?, and
        /// the class keeps no relation between the two halves.
        /// </summary>
        public Nullable<decimal> FINALAMTPER { get; set; }

        public Nullable<decimal> FINALAMT { get; set; }

        public Nullable<decimal> WASTAGEPER { get; set; }

        public Nullable<decimal> LESSWASTAGEPER { get; set; }

        public Nullable<decimal> MAKINGCHARGEGRM { get; set; }

        public Nullable<decimal> MAKINGCHARGEPER { get; set; }

        public Nullable<decimal> STUDSTNPER { get; set; }

        public Nullable<decimal> STUDDIAPER { get; set; }

        public Nullable<decimal> BOARDRATE { get; set; }

        public string AFTERTAX { get; set; }

        public string ACTIVE { get; set; }

        public Nullable<int> USERID { get; set; }

        public Nullable<System.DateTime> UPDATED { get; set; }

        public Nullable<System.DateTime> UPTIME { get; set; }

        public string DISCGRSNET { get; set; }

        public string DISCWITHWAST { get; set; }

        public Nullable<decimal> STUDSTNAMT { get; set; }

        public Nullable<decimal> STUDDIAAMT { get; set; }

        public string COSTID { get; set; }

        /// <summary>
        /// RANGEFROM and RANGETO are decimal? with nothing tying them together, so a record with
        /// RANGEFROM 10 and RANGETO 5, or with either null, is held as it is.
        /// </summary>
        public Nullable<decimal> RANGEFROM { get; set; }

        public Nullable<decimal> RANGETO { get; set; }

        public string LESSONSALWAST { get; set; }

        public string LESSONSALMC { get; set; }

        public Nullable<decimal> STUDSTNRATE { get; set; }

        public Nullable<decimal> STUDDIARATE { get; set; }

        public string TAGNO { get; set; }

        public Nullable<int> ITEMCTRID { get; set; }

        public string RANGETYPE { get; set; }

        /// <summary>
        /// FROMDATE and TODATE are DateTime? here, but SPREQUEST holds its FROMDATE and TODATE as
        /// strings, so moving a value between the two needs formatting or parsing.
        /// </summary>
        public Nullable<System.DateTime> FROMDATE { get; set; }

        public Nullable<System.DateTime> TODATE { get; set; }

        public Nullable<decimal> MINAMOUNT { get; set; }

        public Nullable<decimal> MINRATE { get; set; }
    }
    #endregion

    #region SUBITEMMAST
    /// <summary>
    /// Unlike ITEMMAST, ITEMID here is int? and SUBITEMID is the non-nullable int, so a fresh
    /// instance has SUBITEMID 0 and ITEMID null.
    /// </summary>
    public class SUBITEMMAST
    {

        public Nullable<int> ITEMID { get; set; }

        public int SUBITEMID { get; set; }

        public string SUBITEMNAME { get; set; }

        public string SHORTNAME { get; set; }

        public string CALTYPE { get; set; }

        public string TABLECODE { get; set; }

        public string STUDDEDSTONE { get; set; }

        public string TAXINCLUCIVE { get; set; }

        public string RATEGET { get; set; }

        public string GROSSNETWTDIFF { get; set; }

        public string OTHCHARGE { get; set; }

        public Nullable<int> DEFAULTCOUNTER { get; set; }

        public string ACTIVE { get; set; }

        public Nullable<decimal> METALRATE { get; set; }

        public Nullable<decimal> PIECERATE { get; set; }

        public Nullable<decimal> PIECERATE_PUR { get; set; }

        public string STONEUNIT { get; set; }

        public string BEEDS { get; set; }

        public Nullable<int> USERID { get; set; }

        public Nullable<System.DateTime> UPDATED { get; set; }

        public Nullable<System.DateTime> UPTIME { get; set; }

        public Nullable<int> SGROUPID { get; set; }

        public string STYLECODE { get; set; }

        public Nullable<decimal> PURTOUCH { get; set; }

        public Nullable<decimal> GRSWT { get; set; }

        public Nullable<decimal> MARGINPER { get; set; }

        public Nullable<decimal> MARGINVALUE { get; set; }

        public Nullable<decimal> GIFTVALUE { get; set; }

        /// <summary>
        /// DISPLAYORDER is int?, and the default comparer used by LINQ OrderBy puts null before
        /// every value, so unordered rows sort first unless nulls are handled; DISPORDER on
        /// COSTCENTRE behaves the same way.
        /// </summary>
        public Nullable<int> DISPLAYORDER { get; set; }

        public string MCCALC { get; set; }

        public string FIXEDVA { get; set; }

        public string BOOKSTOCK { get; set; }

        public string PCTFILE { get; set; }

        public Nullable<int> NOOFPIECE { get; set; }

        public Nullable<decimal> DISCFIXPER { get; set; }

        public Nullable<decimal> DISCPERGM { get; set; }

        public Nullable<decimal> DISCVAPER { get; set; }

        public string MCASVAPER { get; set; }

        public string MAINTAIN4C { get; set; }

        public string VIEW4C { get; set; }


        public string VALUECALC { get; set; }

        public string STUDDEDUCT { get; set; }

        public string SETITEM { get; set; }

        public string HSN { get; set; }

        public Nullable<int> REGIONID { get; set; }

        public Nullable<int> VARIETYID { get; set; }

        /// <summary>
        /// VID1 and VID2 exist only on this class, and both are int?.
        /// </summary>
        public Nullable<int> VID1 { get; set; }

        public Nullable<int> VID2 { get; set; }

    }
    #endregion

    #region EMPMASTER
    /// <summary>
    /// EMPID is the only non-nullable value type in EMPMASTER and starts at 0; every other numeric
    /// or date member is nullable.
    /// </summary>
    public class EMPMASTER
    {
        public int EMPID { get; set; }

        public string EMPNAME { get; set; }

        public string ALIASNAME { get; set; }

        public Nullable<System.DateTime> DATEOFJOIN { get; set; }

        /// <summary>
        /// The four address lines are separate strings, and any of them may be null; string.Join
        /// treats a null line as empty but still inserts its separator, so the result can contain
        /// doubled separators.
        /// </summary>
        public string ADDRESS1 { get; set; }

        public string ADDRESS2 { get; set; }

        public string ADDRESS3 { get; set; }

        public string ADDRESS4 { get; set; }

        public Nullable<int> DESIGNATIONID { get; set; }

        public Nullable<int> ITEMCTRID { get; set; }

        public string DISCAUTHORIZE { get; set; }

        public string PASSWORD { get; set; }

        /// <summary>
        /// DISCPER and DISCAMT are independent decimal? members, and nothing keeps them in step.
        /// </summary>
        public Nullable<decimal> DISCPER { get; set; }

        public Nullable<decimal> DISCAMT { get; set; }

        /// <summary>
        /// STARGETPIECE is int? and holds only whole values, while STARGETWEIGHT and STARGETAMOUNT
        /// are decimal?.
        /// </summary>
        public Nullable<int> STARGETPIECE { get; set; }

        public Nullable<decimal> STARGETWEIGHT { get; set; }

        public Nullable<decimal> STARGETAMOUNT { get; set; }

        public string INCENTIVE { get; set; }

        public Nullable<int> USERID { get; set; }

        public Nullable<System.DateTime> UPDATED { get; set; }

        public Nullable<System.DateTime> UPTIME { get; set; }

        public string ACTIVE { get; set; }

        public string COSTID { get; set; }

        public string CENTLOGIN { get; set; }

        /// <summary>
        /// EMPIMAGE holds a reference to a byte array: it is null when unset, and assigning it
        /// stores that same array, so later changes to the array show through this property.
        /// </summary>
        public byte[] EMPIMAGE { get; set; }

        public Nullable<decimal> INCENTIVEAMT { get; set; }

        public Nullable<System.DateTime> DATEOFBIRTH { get; set; }

        public string BLOODGROUP { get; set; }

        /// <summary>
        /// MOBILE1 and MOBILE2 are strings, so leading zeros and a leading + are kept.
        /// </summary>
        public string MOBILE1 { get; set; }

        public string MOBILE2 { get; set; }        

        public Nullable<int> DEPARTMENTID { get; set; }

    }
    #endregion

    #region CATEGORY
    /// <summary>
    /// Apart from DISPER, the six _TAX members and the two DateTime? members, every property here
    /// is a string, so a fresh instance has no non-null member.
    /// </summary>
    public class CATEGORY
    {
        public string CATCODE { get; set; }

        public string CATNAME { get; set; }

        public string SHORTNAME { get; set; }

        public string METALID { get; set; }

        public string TAXID { get; set; }

        public string PURITYID { get; set; }

        public string CATMODE { get; set; }

        public string TRANTYPE { get; set; }

        public string CATGROUP { get; set; }

        public string DIASTNTYPE { get; set; }

        public string GS11 { get; set; }

        public string GS12 { get; set; }

        public string ALLOY { get; set; }

        public string LEDGERPRINT { get; set; }

        public string ESTDISPLAY { get; set; }

        public string BILLDISPLAY { get; set; }

        public string ACCTDISPLAY { get; set; }

        /// <summary>
        /// The S-prefixed and P-prefixed ids form parallel strings, such as SALESID/PURCHASEID,
        /// STAXID/PTAXID, SSCID/PSCID, SASCID/PASCID and SRETURNID/SPRETURNID, and each is set on
        /// its own.
        /// </summary>
        public string SALESID { get; set; }

        public string STAXID { get; set; }

        public string SSCID { get; set; }

        public string SASCID { get; set; }

        public string SRETURNID { get; set; }

        public string PURCHASEID { get; set; }

        public string PTAXID { get; set; }

        public string PSCID { get; set; }

        public string PASCID { get; set; }

        public string SPRETURNID { get; set; }

        public string OPNCODE { get; set; }

        public string CLSCODE { get; set; }

        public string AUTOGENERATOR { get; set; }

        public Nullable<System.DateTime> UPDATED { get; set; }

        public Nullable<System.DateTime> UPTIME { get; set; }

        public string COMMODITY { get; set; }

        public string TAXCATEGORY { get; set; }

        public string OLDCATCODE { get; set; }

        public Nullable<decimal> DISPER { get; set; }

        public string VIEWFILTER { get; set; }

        public string PMCID { get; set; }

        public string ACTIVE { get; set; }

        public string EDSALESID { get; set; }

        public string EDPURCHASEID { get; set; }

        public string VATNAME { get; set; }

        /// <summary>
        /// Each S_ and P_ id string is followed by its own decimal? _TAX member, six pairs in all.
        /// Neither half is derived from the other, so both must be assigned.
        /// </summary>
        public string S_SGSTID { get; set; }

        public Nullable<decimal> S_SGSTTAX { get; set; }

        public string S_CGSTID { get; set; }

        public Nullable<decimal> S_CGSTTAX { get; set; }

        public string S_IGSTID { get; set; }

        public Nullable<decimal> S_IGSTTAX { get; set; }

        public string P_SGSTID { get; set; }

        public Nullable<decimal> P_SGSTTAX { get; set; }

        public string P_CGSTID { get; set; }

        public Nullable<decimal> P_CGSTTAX { get; set; }

        public string P_IGSTID { get; set; }

        public Nullable<decimal> P_IGSTTAX { get; set; }

        public string HSN { get; set; }

    }
    #endregion

    #region ITEMTYPE
    /// <summary>
    /// ITEMTYPEID is the one non-nullable member and starts at 0; every numeric member after it is
    /// nullable.
    /// </summary>
    public class ITEMTYPE
    {

        public int ITEMTYPEID { get; set; }

        public string NAME { get; set; }

        public string SNAME { get; set; }

        public Nullable<int> DISPALYORDER { get; set; }

        public string SOFTMODULE { get; set; }

        public string RATEGET { get; set; }

        public string CATCODE { get; set; }

        public string PURITYID { get; set; }

        public Nullable<decimal> RATEADDMCGRM { get; set; }

        public string TABLECODE { get; set; }

        /// <summary>
        /// Eight decimal? members pair a ...PER with a ...AMT for each of OWNPUR, OWNEX, OTHPUR and
        /// OTHEX, and no code relates one member to another.
        /// </summary>
        public Nullable<decimal> OWNPURLESSPER { get; set; }

        public Nullable<decimal> OWNPURLESSAMT { get; set; }

        public Nullable<decimal> OWNEXLESSPER { get; set; }

        public Nullable<decimal> OWNEXLESSAMT { get; set; }

        public Nullable<decimal> OTHPURLESSPER { get; set; }

        public Nullable<decimal> OTHPURLESSAMT { get; set; }

        public Nullable<decimal> OTHEXLESSPER { get; set; }

        public Nullable<decimal> OTHEXLESSAMT { get; set; }

        public Nullable<int> USERID { get; set; }

        public Nullable<System.DateTime> UPDATED { get; set; }

        public Nullable<System.DateTime> UPTIME { get; set; }

        /// <summary>
        /// OTHWASTPER/OTHWASTPERMIN and OWNWASTPER/OWNWASTPERMIN are two more decimal? pairs, and
        /// nothing checks that a ...MIN value stays at or below its partner.
        /// </summary>
        public Nullable<decimal> OTHWASTPER { get; set; }

        public Nullable<decimal> OTHWASTPERMIN { get; set; }

        public Nullable<decimal> OWNWASTPER { get; set; }

        public Nullable<decimal> OWNWASTPERMIN { get; set; }

        public string AUTOWTTRF { get; set; }

    }
    #endregion

    #region COSTCENTRE
    /// <summary>
    /// Only DISPORDER, USERID and the two DateTime? members are not strings; COSTID is text, so
    /// "01" and "1" are different values.
    /// </summary>
    public class COSTCENTRE
    {

        public string COSTID { get; set; }

        public string COSTNAME { get; set; }

        public Nullable<int> DISPORDER { get; set; }

        public string ACCODE { get; set; }

        public Nullable<int> USERID { get; set; }

        public Nullable<System.DateTime> UPDATED { get; set; }

        public Nullable<System.DateTime> UPTIME { get; set; }

        public string OLDCOSTID { get; set; }

        public string ADDRESS1 { get; set; }

        public string ADDRESS2 { get; set; }

        public string ADDRESS3 { get; set; }

        public string ADDRESS4 { get; set; }

        public string AREACODE { get; set; }

        /// <summary>
        /// PHONE and the ...NO members such as PANNO, TINNO and GSTNO are strings, so leading zeros
        /// and letters are kept.
        /// </summary>
        public string PHONE { get; set; }

        public string EMAIL { get; set; }

        public string LOCALTAXNO { get; set; }

        public string CSTNO { get; set; }

        public string TINNO { get; set; }

        public string PANNO { get; set; }

        public string TDSNO { get; set; }

        public string ACTIVE { get; set; }

        public string TANNO { get; set; }

        public string AACCODE { get; set; }

        public string ADVACCODE { get; set; }

        public string CRACCODE { get; set; }

        public string COMPANYID { get; set; }

        public string GSTNO { get; set; }

    }
    #endregion

    #region SPREQUEST
    /// <summary>
    /// Every value is a string except ITEMGROUP, including the FROM/TO pairs for NETWT, DAYS and
    /// DATE. Numbers and dates must be turned into text before they are set: under a comma-decimal
    /// culture, 2.5m.ToString() gives "2,5" rather than "2.5".
    /// </summary>
    public class SPREQUEST
    {
        public int? ITEMGROUP { get; set; }

        public string IMGNAME { get; set; }

        public string METALID { get; set; }

        /// <summary>
        /// ITEMID and SUBITEMID are strings here although the same names are int or int? elsewhere;
        /// int.Parse throws on null or empty text, so those cases need handling first.
        /// </summary>
        public string ITEMID { get; set; }

        public string SUBITEMID { get; set; }

        public string TAGNO { get; set; }

        public string COST { get; set; }

        public string DESIGNER { get; set; }

        public string FROMNETWT { get; set; }

        public string TONETWT { get; set; }

        public string STATUS { get; set; }

        public string FROMDAYS { get; set; }

        public string TODAYS { get; set; }

        public string FROMDATE { get; set; }

        public string TODATE { get; set; }

        /// <summary>
        /// APPVERSION is a plain string with no format enforced, and SPRETURN has its own copy.
        /// </summary>
        public string APPVERSION { get; set; }

    }
    #endregion

    #region SPRETURN
    /// <summary>
    /// The text labels ITEM and SUBITEM sit beside the numeric ITEMID and SUBITEMID, and nothing
    /// keeps each label in agreement with its id.
    /// </summary>
    public class SPRETURN
    {

        public string TAGNO { get; set; }

        public string ITEM { get; set; }

        public string SUBITEM { get; set; }

        public Nullable<int> ITEMID { get; set; }

        public Nullable<int> SUBITEMID { get; set; }

        /// <summary>
        /// PCS and STNPCS are int? and hold whole values only, while the other quantities here are
        /// decimal?.
        /// </summary>
        public Nullable<int> PCS { get; set; }

        public Nullable<decimal> GRSWT { get; set; }

        public Nullable<decimal> NETWT { get; set; }

        public string CALTYPE { get; set; }

        public Nullable<decimal> RATE { get; set; }

        public Nullable<decimal> MAXWASTPER { get; set; }

        public Nullable<decimal> WASTAGE { get; set; }

        public Nullable<decimal> MAXMCGRM { get; set; }

        public Nullable<decimal> MCHARGE { get; set; }

        public Nullable<decimal> TAXPER { get; set; }

        public Nullable<decimal> SALEWT { get; set; }

        /// <summary>
        /// GRSAMOUNT, STONEAMT, AMOUNT, TAX and SALEVALUE are independent decimal? values that the
        /// class never derives from one another. A sum such as AMOUNT + TAX uses whatever was
        /// stored, and if either is null the lifted addition gives null.
        /// </summary>
        public Nullable<decimal> GRSAMOUNT { get; set; }

        public Nullable<decimal> STONEAMT { get; set; }

        public Nullable<decimal> AMOUNT { get; set; }

        public Nullable<decimal> TAX { get; set; }

        public Nullable<decimal> SALEVALUE { get; set; }

        public Nullable<int> STNPCS { get; set; }

        public Nullable<decimal> STNAMT { get; set; }

        public Nullable<decimal> STNWT { get; set; }

        public string PCTFILE { get; set; }

        public string COSTID { get; set; }

        public string DESIGNERNAME { get; set; }

        public string STATUS { get; set; }

        public Nullable<decimal> TOUCH { get; set; }

        public string CATCODE { get; set; }

        /// <summary>
        /// SALVALUE is a member separate from SALEVALUE; setting one leaves the other unchanged.
        /// </summary>
        public Nullable<decimal> SALVALUE { get; set; }

        public string TOFLAG { get; set; }

        public string APPVERSION { get; set; }
    }
    #endregion
}
