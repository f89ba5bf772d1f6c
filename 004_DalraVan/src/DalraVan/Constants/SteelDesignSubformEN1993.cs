/*
 * Class-based enumeration of steel design subforms built on EnumClass, with nested subclasses
 * grouping the members. OtherForms holds GeneralElastic and PureForms holds the seven pure forms.
 * Each member's Value equals the matching SteelDesignSubform number, so the int can be cast to
 * that enum. Since EnumClass equality checks the runtime type, a PureForms member equals only
 * PureForms instances with the same Value.
 */
namespace DalraVan.Constants
{
    public class SteelDesignSubformEN1993 : EnumClass
    {
        protected SteelDesignSubformEN1993(int value, string name) : base(value, name) { }

        public class OtherForms : SteelDesignSubformEN1993
        {
            protected OtherForms(int value, string name) : base(value, name) { }

            /// <summary>
            /// Casting the enum member ties this Value to SteelDesignSubform.
            /// </summary>
            public static OtherForms GeneralElastic = new OtherForms((int) SteelDesignSubform.EN1993_GeneralElastic, "GeneralElastic");
        }

        public class PureForms : SteelDesignSubformEN1993
        {
            protected PureForms(int value, string name) : base(value, name) { }

            /// <summary>
            /// These Values are literal numbers, the same as the SteelDesignSubform enum's.
            /// </summary>
            public static PureForms PureTension = new PureForms(2, "PureTension");
            public static PureForms PureCompression = new PureForms(3, "PureCompression");
            public static PureForms PureBendY = new PureForms(4, "PureBendY");
            public static PureForms PureBendZ = new PureForms(5, "PureBendZ");
            public static PureForms PureShearY = new PureForms(6, "PureShearY");
            public static PureForms PureShearZ = new PureForms(7, "PureShearZ");
            public static PureForms PureTorsion = new PureForms(8, "PureTorsion");
        }
    }
}
