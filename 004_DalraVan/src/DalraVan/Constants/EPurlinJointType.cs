/*
 * Purlin joint kinds numbered from 0; the last two combine a support with an overlap or with a
 * sleeve.
 */
namespace DalraVan.Constants
{
    public enum EPurlinJointType
    {
        PurlinJoint_Overlap = 0,
        PurlinJoint_Sleeve = 1,
        PurlinJoint_Support = 2,
        PurlinJoint_SupportPlusOverlap = 3,
        PurlinJoint_SupportPlusSleeve = 4
    }
}
