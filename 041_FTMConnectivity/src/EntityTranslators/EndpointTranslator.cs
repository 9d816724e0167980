/*
 * Converts between the business Endpoint and the service EndpointType in both directions, and a
 * null input gives null. The method is a string on the business side and an EndpointTypeMethod
 * enum on the service side.
 */
using FTM.Services;
using TaldaTor.Shared.Translators;
using System;

namespace FTM.Connectivity.EntityTranslators {
	class EndpointTranslator : EntityMapperTranslator<Endpoint,EndpointType>{

		protected override EndpointType BusinessToOther ( IEntityTranslatorService service, Endpoint value ) {

			EndpointType et = null;

			if ( value != null )
			{
				et = new EndpointType();
				et.Location = value.Location;
				// Enum.Parse throws when the string matches no EndpointTypeMethod member, and its
				// matching is case-sensitive.
				et.Method = (EndpointTypeMethod )Enum.Parse( typeof( EndpointTypeMethod ), value.Method );
				et.ContentType = value.ContentType;
				et.Data = value.Data;
				et.Expiration = value.Expiration;
			}

			return et;

		}

		protected override Endpoint OtherToBusiness ( IEntityTranslatorService service, EndpointType value ) {

			if ( value != null )
			{
				return new Endpoint( value.Location, value.Method.ToString(), value.ContentType, value.Data, value.Expiration );
			}
			return null;

		}

	}

}
