namespace TaldaTor.Shared {
    
    /// <summary>
    /// Use ISO standard calendar notation.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum tDateTextCalendar {
        
        /// <remarks/>
        Gregorian,
        
        /// <remarks/>
        Julian,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum tFactTypeName {
        
        /// <remarks/>
        EVEN,

        /// <remarks/>
        NAME,
        
        /// <remarks/>
        BIRT,

        /// <remarks/>
        DEAT,

        /// <remarks/>
        MARR,
        
        /// <remarks/>
        ADOP,

        /// <remarks/>
        ANUL,

        /// <remarks/>
        BAPM,

        /// <remarks/>
        BAPL,

        /// <remarks/>
        BARM,

        /// <remarks/>
        BASM,

        /// <remarks/>
        BLES,

        /// <remarks/>
        BURI,

        /// <remarks/>
        CAST,

        /// <remarks/>
        CENS,

        /// <remarks/>
        CHR,

        /// <remarks/>
        _CIRC,

        /// <remarks/>
        CONF,

        /// <remarks/>
        CONL,

        /// <remarks/>
        CREM,

        /// <remarks/>
        _DEG,

        /// <remarks/>
        DIV,

        /// <remarks/>
        EDUC,

        /// <remarks/>
        _ELEC,

        /// <remarks/>
        EMIG,

        /// <remarks/>
        _EMPLOY,

        /// <remarks/>
        ENDL,

        /// <remarks/>
        ENGA,

        /// <remarks/>
        _EXCM,

        /// <remarks/>
        FCOM,

        /// <remarks/>
        _FUN,

        /// <remarks/>
        GRAD,

        /// <remarks/>
        IMMI,

        /// <remarks/>
        _MILT,

        /// <remarks/>
        _MISN,

        /// <remarks/>
        NATU,

        /// <remarks/>
        ORDN,

        /// <remarks/>
        PROB,

        /// <remarks/>
        PROP,

        /// <remarks/>
        RETI,

        /// <remarks/>
        SLGC,

        /// <remarks/>
        _SEPR,

        /// <remarks/>
        WILL,
        
        /// <remarks/>
        ALIA,
        
        /// <remarks/>
        TITL,

        /// <remarks/>
        SEX,
        
        /// <remarks/>
        ADDR,
        
        /// <remarks/>
        EMAIL,
        
        /// <remarks/>
        _WEB,
        
        /// <remarks/>
        PHON,
        
        /// <remarks/>
        REFN,
        
        /// <remarks/>
        _MILTID,
        
        /// <remarks/>
        _HEIG,
        
        /// <remarks/>
        _WEIG,
        
        /// <remarks/>
        _DCAUSE,
        
        /// <remarks/>
        _MDCL,
        
        /// <remarks/>
        _DNA,
        
        /// <remarks/>
        NATI,
        
        /// <remarks/>
        OCCU,
        
        /// <remarks/>
        RELI,
        
        /// <remarks/>
        _SETTLED,
        
        /// <remarks/>
        CHRA,
        
        /// <remarks/>
        RESI,
        
        /// <remarks/>
        SLGS,

        /// <remarks/>
        MARL,

        /// <remarks/>
        MARC,

        /// <remarks/>
        MARB,

        /// <remarks/>
        MARS,

        /// <remarks/>
        DIVF,

        /// <remarks/>
        SSN,

        /// <remarks/>
        DSCR,

        /// <remarks/>
        AFN,

    }
}
