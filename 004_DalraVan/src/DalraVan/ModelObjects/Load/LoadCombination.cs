/*
 * Holds the analysis flags and settings of one named load combination. Its items are not stored
 * here: each read gathers the LoadCombItem objects that point back to it with an eOwnedBy
 * reference, and LoadCases and LoadModifiers are projections of that lookup. ResultSettings is
 * kept through an eOwn reference, while most analysis flags are get-only and set just by the long
 * private constructor. The nested DeserializationProxy collects values by name and calls that
 * constructor. Besides an explicit count, the proxy also accepts a boolean EigenValue that it
 * converts into an eigenvalue count.
 */
using DalraVan.Constants;
using DalraVan.ModelObjects.Calculation.Analysis;
using DalraVan.ModelObjects.General;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DalraVan.ModelObjects.Load
{
    public class LoadCombination : ModelObject, ILoadCombination
    {
        public bool Generated { get; }

        public bool FirstOrder { get; set; }

        public bool SecondOrder { get; set; }

        public bool Stability { get; }

        /// <summary>
        /// There is no stored flag; it is derived from the count. Because the setter below clamps
        /// negatives, it is true only for a positive count.
        /// </summary>
        public bool EigenValue => EigenValueNum != 0;

        public bool DynamicEigenValue { get; }

        public bool BucklingSensitivity { get; set; }

        public bool ImperfectionSensitivity { get; }

        private int _eigenValueNum;
        public int EigenValueNum
        {
            get => _eigenValueNum;
            // Negative input is clamped, so -3 is stored as 0 and EigenValue reads false.
            set => _eigenValueNum = (value >= 0) ? value : 0;
        }

        public int DynamicEigenValueNum { get; }

        public bool ConStiffness { get; }

        public bool ConSjIniOrSjSd { get; }

        public int BucklingInx { get; }

        public bool GeneratedEQRes { get; }

        public bool NotionalLoad { get; }

        public NotionalLoadDir NotionalLoadDir { get; }

        //Inner reference
        private readonly ModObjRef<ResultSettings> _resultSettings;
        public ResultSettings ResultSettings
        {
            get => _resultSettings;
            set => _resultSettings.Set(value);
        }

        public OperationalLevel OperationalLevel { get; }

        public bool UseEffectiveSectionProperties { get; }

        //Back references
        public List<LoadCombItem> LoadCombItems => GetBackRefHoldersWhere<LoadCombItem>(eReferenceType.eOwnedBy);

        /// <summary>
        /// Each access reruns the back-reference lookup and returns a new list, so changing the
        /// returned list does not change the combination. An item without a case contributes a null
        /// entry.
        /// </summary>
        public List<LoadCase> LoadCases => LoadCombItems.Select(item => item.LoadCase).ToList();

        public List<double> LoadModifiers => LoadCombItems.Select(item => item.Modifier).ToList();

        public string Name { get; set; } = "";

        public LoadCombinationType Type { get; set; } = LoadCombinationType.ULS_Other;

        public bool Calculate { get; set; } = true;

        /// <summary>
        /// Both public and deserializing constructors chain here so the eOwn holder for
        /// ResultSettings exists before any assignment.
        /// </summary>
        private LoadCombination()
        {
            _resultSettings = new(this, eReferenceType.eOwn);
        }

        /// <summary>
        /// Items are not passed here; they attach themselves by being created with this
        /// combination.
        /// </summary>
        public LoadCombination(string name = "", LoadCombinationType loadCombinationType = LoadCombinationType.ULS_Other) : this() 
        { 
            Name = name;
            Type = loadCombinationType;
        }

        /// <summary>
        /// Reached from DeserializationProxy only, and it is the sole place the get-only flags can
        /// be set. The argument order must match the proxy's call.
        /// </summary>
        private LoadCombination(string name, LoadCombinationType type, bool generated, bool calculate, bool firstOrder, bool secondOrder,
            bool stability, bool dynamicEigenValue, bool bucklingSensitivity, bool imperfectionSensitivity, int eigenValueNum, int dynamicEigenValueNum,
            bool conStiffness, bool conSjIniOrSjSd, int bucklingInx, bool generatedEQRes, bool notionalLoad, NotionalLoadDir notionalLoadDir,
            ResultSettings analysisResultsID, OperationalLevel operationalLevel, bool useEffectiveSectionProperties,
            System.Guid instanceGuid, System.Guid ownerGuid) : this() 
        {
            Name = name;
            Type = type;
            Generated = generated;
            Calculate = calculate;
            FirstOrder = firstOrder;
            SecondOrder = secondOrder;
            Stability = stability;
            DynamicEigenValue = dynamicEigenValue;
            BucklingSensitivity = bucklingSensitivity;
            ImperfectionSensitivity = imperfectionSensitivity;
            // This goes through the clamping setter, so the proxy's -1 marker for "no count read"
            // becomes 0.
            EigenValueNum = eigenValueNum;
            DynamicEigenValueNum = dynamicEigenValueNum;
            ConStiffness = conStiffness;
            ConSjIniOrSjSd = conSjIniOrSjSd;
            BucklingInx = bucklingInx;
            GeneratedEQRes = generatedEQRes;
            NotionalLoad = notionalLoad;
            NotionalLoadDir = notionalLoadDir;
            ResultSettings = analysisResultsID;
            OperationalLevel = operationalLevel;
            UseEffectiveSectionProperties = useEffectiveSectionProperties;
            InstanceGuid = instanceGuid;
            OwnerGuid = ownerGuid;
        }

        public override bool IsValid() => Type != LoadCombinationType.INVALID;

        public override void Serialize(NorroRex.Serialization.ISerializer serializer) => serializer.Serialize(this);

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();

            // Uses the same back-reference query as LoadCombItems.
            var assigns = GetBackRefHoldersWhere<LoadCombItem>(eReferenceType.eOwnedBy);
            foreach (var loadCombItem in assigns)
            {
                stringBuilder.Append(loadCombItem.ToString() + " + ");
            }
            // Drops the trailing " + ". With items "1.35 * G" and "1.5 * Q" and the name C1, the
            // result is "C1 ULS_Other = 1.35 * G + 1.5 * Q". With no items nothing is removed, and
            // the result ends in "= ".
            if (stringBuilder.Length >= 3) stringBuilder.Remove(stringBuilder.Length - 3, 3);

            return Name + " " + Type.ToString() + " = " + stringBuilder;
        }

        public class DeserializationProxy : CSModelObjectProxy<LoadCombination>
        {
            public ResultSettings ResultSettings { get; set; }

            public string Name { get; set; }

            public LoadCombinationType Type { get; set; }

            public bool Generated { get; set; }

            public bool Calculate { get; set; }

            public bool FirstOrder { get; set; }

            public bool SecondOrder { get; set; }

            public bool Stability { get; set; }

            /// <summary>
            /// -1 marks that no explicit count has been read yet, which the EigenValue setter
            /// relies on.
            /// </summary>
            private int _eigenValueNum = -1;

            public int EigenValueNum { get => _eigenValueNum; set => _eigenValueNum = value; }

            public bool EigenValue {
                // Reports true only for a positive count, so the -1 marker reads as false.
                get => EigenValueNum > 0;
                set
                {
                    // The flag sets the count only while no explicit count has been read: true
                    // gives 10 and false gives 0. An explicit count such as 4 is kept, whichever
                    // comes first.
                    if (EigenValueNum == -1)
                    {
                        EigenValueNum = value ? 10 : 0;
                    }
                }
            }

            public bool DynamicEigenValue { get; set; }

            public bool BucklingSensitivity { get; set; }

            public bool ImperfectionSensitivity { get; set; }

            public int DynamicEigenValueNum { get; set; }

            public bool ConStiffness { get; set; }

            public bool ConSjIniOrSjSd { get; set; }

            public int BucklingInx { get; set; }

            public bool GeneratedEQRes { get; set; }

            public bool NotionalLoad { get; set; }

            public NotionalLoadDir NotionalLoadDir { get; set; }

            public OperationalLevel OperationalLevel { get; set; }

            public bool UseEffectiveSectionProperties { get; set; }

            /// <summary>
            /// The proxy always counts as set, so any value that was never read keeps its default.
            /// For example, Name stays null and EigenValueNum stays -1.
            /// </summary>
            protected override bool IsSetDerived => true;

            /// <summary>
            /// The initializer assigns ResultSettings again through the same setter after the
            /// constructor has already passed it.
            /// </summary>
            protected override LoadCombination DeserializeDerived()
                => new LoadCombination(Name, Type, Generated, Calculate, FirstOrder, SecondOrder, Stability,
                    DynamicEigenValue, BucklingSensitivity, ImperfectionSensitivity, EigenValueNum, DynamicEigenValueNum,
                    ConStiffness, ConSjIniOrSjSd, BucklingInx, GeneratedEQRes, NotionalLoad, NotionalLoadDir, ResultSettings,
                    OperationalLevel, UseEffectiveSectionProperties, InstanceGuid, OwnerGuid)
                    { ResultSettings = ResultSettings };
        }
    }
}
