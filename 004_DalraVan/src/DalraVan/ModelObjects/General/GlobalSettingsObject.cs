using NorroRex.Serialization;
using DalraVan.ModelObjects.Geometry;
using DalraVan.ModelObjects.Load;
using DalraVan.Serialization.SerializationAtrributes;
using System;
using System.Linq;

namespace DalraVan.ModelObjects.General
{
    /// <summary>
    /// This is the class to store model wide settings, like 1st order superpositioning, global design mode and global global calculation method
    /// All properties from the settings tab is stored here
    /// </summary>
    [CustomSerializedName("GLOBAL")]
    public class GlobalSettingsObject : ModelObject, IModelObject
    {

        /// <summary>
        /// Every settings object reports the same fixed guid, and the setter writes that constant
        /// too, so the guid cannot be changed and copies share it.
        /// </summary>
        public override Guid InstanceGuid { get => GlobalInstanceGuid; set => base.InstanceGuid = GlobalInstanceGuid; }

        /// <summary>
        /// Hard coded to always be the same regardless of environment.
        /// </summary>
        public static Guid GlobalInstanceGuid => new Guid("162ff1e4-d379-421d-b7f8-64fc11fbe688");

        /// <summary>
        /// The load case is held through a model reference so back references are recorded on it
        /// when set.
        /// </summary>
        private ModObjRef<Load.LoadCase> _selfWeightCase;

        [CustomSerializedName("GLOBAL_SelfWeightCaseID")]
        public Load.LoadCase SelfWeightCase { get => (Load.LoadCase)_selfWeightCase; set => _selfWeightCase.Set(value); }

        private ModObjRef<Portions.ModelPortion> _bucklingPortion;

        [CustomSerializedName("GLOBAL_BucklingPortionID")]
        public Portions.ModelPortion BukclingPortion { get => (Portions.ModelPortion)_bucklingPortion; set => _bucklingPortion.Set(value); }

        [CustomSerializedName("GLOBAL_FirstOrderSuperposition")]
        public bool FirstOrderSuperposition { get; set; }

        [CustomSerializedName("GLOBAL_Dynamic_CalcOrder")]
        public DynamicCalcOrder DynamicCalcOrder { get; set; }

        [CustomSerializedName("GLOBAL_Statical_CalcType")]
        public CalcType StaticCalcType { get; set; }

        [CustomSerializedName("GLOBAL_Buckling_CalcType")]
        public CalcType BucklingCalcType { get; set; }

        /// <summary>
        /// The buckling eigenvalue limit starts at 10 when nothing else is loaded.
        /// </summary>
        [CustomSerializedName("GLOBAL_Buckling_LimitEigenVal")]
        public double EigenValueLimit { get; set; } = 10;

        [CustomSerializedName("GLOBAL_PurlinDesignMode")]
        public bool PurlinDesignMode { get; set; }


        public GlobalSettingsObject()
        {
            // References are created here, not in field initializers, because they need this as
            // the holder.
            _selfWeightCase = new ModObjRef<LoadCase>(this, eReferenceType.eNotSet);
            _bucklingPortion = new ModObjRef<Portions.ModelPortion>(this, eReferenceType.eNotSet);
        }

        public override bool IsValid()
        {
            return true;
        }

        public override void Serialize(ISerializer serializer)
        {
            serializer.Serialize(this);
        }

        public class DeserializationProxy : CSModelObjectProxy<GlobalSettingsObject>
        {

            public Load.LoadCase SelfWeightCase { get; set; }

            public double EigenValueLimit { get; set; } = 10;

            /// <summary>
            /// A settings proxy always counts as set, so a settings object is always produced on
            /// load.
            /// </summary>
            protected override bool IsSetDerived => true;

            protected override GlobalSettingsObject DeserializeDerived()
            {
                // The self-weight case and the eigenvalue limit, the settings a file holds, are
                // restored; the others keep their defaults.
                var gs = new GlobalSettingsObject()
                {
                    SelfWeightCase = SelfWeightCase,
                    EigenValueLimit = EigenValueLimit
                };

                // Applied afterwards and non-recursively, so the referenced load case keeps its
                // own owner.
                gs.SetOwnerGuid(OwnerGuid, false);
                
                return gs;
            }
        }
    }
}
