/*
 * Plain data records with public properties, plus DATA, which groups lists of record objects in
 * one container. Nullable ints and DateTimes let a record leave a value unset as null instead of
 * taking a default. No class here has behavior beyond holding values.
 */
using System;
using System.Collections.Generic;

namespace DALRITIX.Model
{
    public class DATA
    {
        /// <summary>
        /// Each list is created by its field initializer, so a new DATA starts with empty lists,
        /// never null, and callers can add to them at once.
        /// </summary>
        public List<SOFTCONTROL> SOFTCONTROLs = new List<SOFTCONTROL>();
        public List<ITEMMAST> ITEMMASTs = new List<ITEMMAST>();
        public List<DISCMASTER> DISCMASTERs = new List<DISCMASTER>();
        public List<SUBITEMMAST> SUBITEMMASTs = new List<SUBITEMMAST>();
        public List<METALMAST> METALMASTs = new List<METALMAST>();
        public List<DESIGNER> DESIGNERs = new List<DESIGNER>();
        public List<NEWSDESIGNER> NEWSDESIGNERs = new List<NEWSDESIGNER>();
        public List<EMPMASTER> EMPMASTERs = new List<EMPMASTER>();
        public List<CATEGORY> CATEGORYs = new List<CATEGORY>();
        public List<ITEMTYPE> ITEMTYPEs = new List<ITEMTYPE>();
        public List<COSTCENTRE> COSTCENTREs = new List<COSTCENTRE>();



        /// <summary>
        /// The constructor is empty; all setup happens in the list initializers above, which run
        /// before its body.
        /// </summary>
        public DATA()
        {

        }
    }

    public class USERLOG
    {
        public string USERNAME { get; set; }
    }
    /// <summary>
    /// NEWSDESIGNER and CUSDESIGNER hold the same three properties; DESIGNER below repeats them and
    /// adds more.
    /// </summary>
    public class NEWSDESIGNER
    {
        public int? ITEMID { get; set; }
        public int? DESIGNERID { get; set; }
        public string DESIGNERNAME { get; set; }

    }
    public class CUSDESIGNER
    {
        public int? ITEMID { get; set; }
        public int? DESIGNERID { get; set; }
        public string DESIGNERNAME { get; set; }
    }

    public class DESIGNER
    {
        public int? ITEMID { get; set; }
        public int? DESIGNERID { get; set; }
        public string DESIGNERNAME { get; set; }
        public string SEAL { get; set; }
        public string ACTIVE { get; set; }
        public int? USERID { get; set; }
        public DateTime? UPDATED { get; set; }
        public DateTime? UPTIME { get; set; }
        public string ACCODE { get; set; }

        public string OLDDESIGNERID { get; set; }
    }
    public class METALMAST
    {
        public string METALID { get; set; }
        public string METALNAME { get; set; }
    }
    public class SOFTCONTROL
    {
        public string CTLID { get; set; }
        public string CTLNAME { get; set; }
        public string CTLTYPE { get; set; }
        public string CTLTEXT { get; set; }
        public string CTLMODULE { get; set; }
        public string CTLUPD { get; set; }
        /// <summary>
        /// COLID is the only non-nullable int in SOFTCONTROL, so an unset COLID reads 0 rather than
        /// null.
        /// </summary>
        public int COLID { get; set; }
        public int? USERID { get; set; }
        public DateTime? UPDATED { get; set; }
        public DateTime? UPTIME { get; set; }
        public string AUTOGENERATOR { get; set; }
        public string COSTID { get; set; }
    }
}
