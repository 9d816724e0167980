/*
 * XML enum of fact kinds written by member name, so the exact spelling, including leading
 * underscores, is what the XML carries. The names follow GEDCOM tag style.
 */
namespace FTM.Services
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[global::System.SerializableAttribute()]
	[global::System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:service.treeapp.example")]
	public enum FactTypeTypeName {
		
		/// <summary>
		/// Values follow declaration order from 0, so inserting a member shifts every later value
		/// for any code that stores them as integers.
		/// </summary>
		NAME,
		
		BIRT,
		
		DEAT,
		
		MARR,
		
		ADOP,
		
		ANUL,
		
		BAPM,
		
		BAPL,
		
		BARM,
		
		BASM,
		
		BLES,
		
		BURI,
		
		CAST,
		
		CENS,
		
		CHR,
		
		_CIRC,
		
		CONF,
		
		CONL,
		
		CREM,
		
		_DEG,
		
		DIV,
		
		EDUC,
		
		_ELEC,
		
		EMIG,
		
		_EMPLOY,
		
		ENDL,
		
		ENGA,
		
		_EXCM,
		
		FCOM,
		
		_FUN,
		
		GRAD,
		
		IMMI,
		
		_MILT,
		
		_MISN,
		
		NATU,
		
		ORDN,
		
		PROB,
		
		PROP,
		
		RETI,
		
		SLGC,
		
		_SEPR,
		
		WILL,
		
		ALIA,
		
		TITL,
		
		SEX,
		
		ADDR,
		
		EMAIL,
		
		_WEB,
		
		PHON,
		
		REFN,
		
		_MILTID,
		
		_HEIG,
		
		_WEIG,
		
		_DCAUSE,
		
		_MDCL,
		
		_DNA,
		
		NATI,
		
		OCCU,
		
		RELI,
		
		_SETT,
		
		CHRA,
		
		RESI,
		
		SLGS,
		
		MARL,
		
		MARC,
		
		MARB,
		
		MARS,
		
		DIVF,
		
		SSN,

        DSCR,

        AFN,

        _NAMS, 

        ARVL, 

        DPRT, 

        EVEN,

        /// <summary>
        /// These last three are mixed-case words rather than tags, and the XML uses exactly these
        /// spellings.
        /// </summary>
        BirthRegistration,

        Photo,

        Land
    }
}
