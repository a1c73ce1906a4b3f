/*
 * Static helpers edit a vertex's BoneWeight. ChangeWeight sets one bone's weight and spreads the
 * opposite change evenly over the other three slots, which keeps the sum of the four weights
 * unchanged. NormalizedWeight applies the same rule slot by slot. CreateBone makes a new
 * GameObject carrying a Bone, and skin links a Bone to a DynamicSkinnedMesh.
 */
using UnityEngine;

public class Bone : MonoBehaviour
{
    /// <summary>
    /// Pairs a vertex index with a weight; it is serializable so Unity can store lists of them.
    /// </summary>
    [System.Serializable]
    public class Vertice
    {
        [SerializeField]
        public int index;

        [SerializeField]
        public float weight;
    }

   
    public DynamicSkinnedMesh skin;


    /// <summary>
    /// Only the first slot whose index matches is edited, and bw is left unchanged if none match.
    /// Example: weights 0.4, 0.3, 0.2, 0.1 with bone 0 set to 0.7 gives change 0.3, so the others
    /// lose 0.1 each and become 0.2, 0.1, 0.0, still summing to 1.
    /// </summary>
    public static void ChangeWeight(int boneIndex, float weight, ref BoneWeight bw)
    {
        float change = 0f;
        if (bw.boneIndex0 == boneIndex)
        {
            change = weight - bw.weight0;

            bw.weight0 += change;
            bw.weight1 -= change / 3;
            bw.weight2 -= change / 3;
            bw.weight3 -= change / 3;
        }
        else if (bw.boneIndex1 == boneIndex)
        {
            change = weight - bw.weight1;

            bw.weight1 += change;
            bw.weight0 -= change / 3;
            bw.weight2 -= change / 3;
            bw.weight3 -= change / 3;
        }
        else if (bw.boneIndex2 == boneIndex)
        {
            change = weight - bw.weight2;

            bw.weight2 += change;
            bw.weight0 -= change / 3;
            bw.weight1 -= change / 3;
            bw.weight3 -= change / 3;
        }
        else if (bw.boneIndex3 == boneIndex)
        {
            change = weight - bw.weight3;

            bw.weight3 += change;
            bw.weight0 -= change / 3;
            bw.weight2 -= change / 3;
            bw.weight1 -= change / 3;
        }
    }

    /// <summary>
    /// before is a struct passed by value, so a modified copy is returned. The steps run in order
    /// on the updated values, so weight3 ends exactly at edited.weight3, while earlier slots are
    /// shifted again by each later redistribution.
    /// </summary>
    public static BoneWeight NormalizedWeight(BoneWeight edited, BoneWeight before)
    {
        float change = 0f;

        change = edited.weight0 - before.weight0;
        before.weight0 += change;
        before.weight1 -= change / 3;
        before.weight2 -= change / 3;
        before.weight3 -= change / 3;

        change = edited.weight1 - before.weight1;
        before.weight1 += change;
        before.weight0 -= change / 3;
        before.weight2 -= change / 3;
        before.weight3 -= change / 3;

        change = edited.weight2 - before.weight2;
        before.weight2 += change;
        before.weight0 -= change / 3;
        before.weight1 -= change / 3;
        before.weight3 -= change / 3;

        change = edited.weight3 - before.weight3;
        before.weight3 += change;
        before.weight0 -= change / 3;
        before.weight2 -= change / 3;
        before.weight1 -= change / 3;

        return before;
    }

    /// <summary>
    /// The new GameObject has no parent and sits at the world origin; the added Bone component is
    /// returned.
    /// </summary>
    public static Bone CreateBone(string name)
    {
        GameObject newBoneObject = new GameObject(name);

        return newBoneObject.AddComponent<Bone>();
    }
}
