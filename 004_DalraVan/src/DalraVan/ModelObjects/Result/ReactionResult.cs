/*
 * Holds the six reaction components of a support, three forces and three moments, all with private
 * setters. Only the nested DeserializationProxy creates instances, filling the private properties
 * through an object initializer, which it may do because a nested type can reach private members.
 */
using NorroRex.Serialization;

namespace DalraVan.ModelObjects.Result
{
    public class ReactionResult : DalraVan.ModelObjects.General.ModelObject
    {
        public double Fx { get; private set; }
        public double Fy { get; private set; }
        public double Fz { get; private set; }
        public double Mx { get; private set; }
        public double My { get; private set; }
        public double Mz { get; private set; }


        public class DeserializationProxy : CSModelObjectProxy<ReactionResult>
        {
            public double Fx { get; set; }
            public double Fy { get; set; }
            public double Fz { get; set; }
            public double Mx { get; set; }
            public double My { get; set; }
            public double Mz { get; set; }

            /// <summary>
            /// Any proxy deserializes, even one where no value was read, giving a result with all
            /// components at zero.
            /// </summary>
            protected override bool IsSetDerived => true;

            protected override ReactionResult DeserializeDerived()
            {
                return new ReactionResult()
                {
                    InstanceGuid = InstanceGuid,
                    OwnerGuid = OwnerGuid,
                    Fx = Fx,
                    Fy = Fy,
                    Fz = Fz,
                    Mx = Mx,
                    My = My,
                    Mz = Mz,
                };
            }
        }

        #region Constructors
        /// <summary>
        /// Private, so outside this class new instances come only through the proxy.
        /// </summary>
        private ReactionResult() { }
        #endregion



        #region ABSTRACT OVERRIDE AND INTERFACE IMPLEMENTATION
        public override bool IsValid()
        {
            return true;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }
        #endregion
    }
}
