/*
 * Makes ExceptionMarshallingBehavior available to WCF configuration: WCF reads BehaviorType and
 * calls CreateBehavior to build the instance.
 */
using System;
using System.ServiceModel.Configuration;

namespace FTM.Services
{
    public class ExceptionMarshallingElement : BehaviorExtensionElement
    {
        protected override object CreateBehavior()
        {
            return new ExceptionMarshallingBehavior();
        }

        public override Type BehaviorType
        {
            get { return typeof(ExceptionMarshallingBehavior); }
        }
    }
}
