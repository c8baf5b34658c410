/*
 * Builds one mesh per line kind from segments sent in during the frame. Callers pick a bucket with
 * GetLineTypeIdx from a shape's flags and send each segment's endpoints and edge directions
 * through AddLineDrawRequest. LateUpdate turns every bucket into one quad per segment on its own
 * child renderer, then empties the buckets, so lines must be sent again every frame to stay
 * visible. Materials and thickness come from the current theme and are reapplied when the theme
 * changes.
 */
using UnityEngine;
using Pelnelin;

[UnitySingletonAttribute(UnitySingletonAttribute.Type.CreateOnNewGameObject)]
public class LineDrawer : UnitySingleton<LineDrawer>
{
    /// <summary>
    /// Each bucket holds 2 × 10000 points, which is 10000 segments per frame.
    /// </summary>
    const int MaxNumberOfLines = 10000;
    const int NumberOfLineTypes = 6;
    /// <summary>
    /// Scales line length into the V coordinate: 10 world units of line give one full V repeat.
    /// </summary>
    const float WorldToUVMultiplier = 0.1f;


    /// <summary>
    /// A segment is stored as the point pair at indices i and i+1. The length counter counts
    /// points, not segments.
    /// </summary>
    Vector2[,] linePoints = new Vector2[NumberOfLineTypes, 2 * MaxNumberOfLines];
    /// <summary>
    /// Direction along which each endpoint's two edge vertices are pushed, used in place of the
    /// segment normal when it stays within the limit in UpdateMeshData.
    /// </summary>
    Vector2[,] linePointMeshVectors = new Vector2[NumberOfLineTypes, 2 * MaxNumberOfLines];
    int[] linePointsLength = new int[NumberOfLineTypes];


    MeshRenderer[] meshRenderers = new MeshRenderer[NumberOfLineTypes];
    MeshFilter[] meshFilters = new MeshFilter[NumberOfLineTypes];
    Mesh[] meshes = new Mesh[NumberOfLineTypes];

    /// <summary>
    /// Copied from the theme in UpdateMaterials; UpdateMeshData uses it as the limit on the edge
    /// offset, and reads the half width from the theme directly.
    /// </summary>
    float lineThickness = 0.05f;

    /// <summary>
    /// The order gives the child, mesh and material index of each kind.
    /// </summary>
    enum LineType
    {
        Normal,
        Secondary,
        NonFlammable,
        GeneratorNormal,
        GeneratorSecondary,
        GeneratorNonFlammable
    }

    protected override void OnAwake()
    {

        for (int i = 0; i < NumberOfLineTypes; i++)
        {
            GameObject childGO = new GameObject("LineType " + i, typeof(MeshRenderer), typeof(MeshFilter));
            meshRenderers[i] = childGO.GetComponent<MeshRenderer>();
            meshFilters[i] = childGO.GetComponent<MeshFilter>();
            // Reading MeshFilter.mesh gives that filter its own mesh instance, which
            // UpdateMeshData rewrites every frame.
            meshes[i] = meshFilters[i].mesh;
            childGO.transform.parent = this.transform;
        }

        transform.position = Vector3.forward * 3.0f;

        UpdateMaterials();
    }

    void UpdateMaterials()
    {
        GameTheme theme = GameThemeManager.Theme;
        lineThickness = theme.lineWidth;

        meshRenderers[(int)LineType.Normal].material = theme.NormalLineMaterial;
        meshRenderers[(int)LineType.Secondary].material = theme.SecondaryLineMaterial;
        meshRenderers[(int)LineType.NonFlammable].material = theme.NonFlammableLineMaterial;

        meshRenderers[(int)LineType.GeneratorNormal].material = theme.GeneratorNormalLineMaterial;
        meshRenderers[(int)LineType.GeneratorSecondary].material = theme.GeneratorSecondaryLineMaterial;
        meshRenderers[(int)LineType.GeneratorNonFlammable].material = theme.GeneratorNonFlammableMaterial;
    }


    public void AddLineDrawRequest(int lineTypeIdx, Vector2 p1, Vector2 p2, Vector2 p1MeshVec, Vector2 p2MeshVec)
    {
        AddLine(lineTypeIdx, p1, p2, p1MeshVec, p2MeshVec);
    }



    /// <summary>
    /// The generator flag picks the generator group. Inside a group, nonFlammable takes precedence
    /// over secondaryLine; for example generatorFlame and secondaryLine set without nonFlammable
    /// give GeneratorSecondary (4).
    /// </summary>
    public int GetLineTypeIdx(ShapeBehaviour shape)
    {
        if (shape.generatorFlame)
        {
            if (shape.nonFlammable)
            {
                return (int)LineType.GeneratorNonFlammable;
            }
            else if (shape.secondaryLine)
            {

                return (int)LineType.GeneratorSecondary;
            }
            else
            {
                return (int)LineType.GeneratorNormal;
            }
        }
        else
        {
            if (shape.nonFlammable)
            {
                return (int)LineType.NonFlammable;
            }
            else if (shape.secondaryLine)
            {
                return (int)LineType.Secondary;
            }
            else
            {
                return (int)LineType.Normal;
            }
        }
    }


    /// <summary>
    /// Writes both endpoints one after the other and advances the counter by 2, so pairs stay on
    /// even/odd indices.
    /// </summary>
    void AddLine(int lineTypeIdx, Vector2 p1, Vector2 p2, Vector2 p1MeshVec, Vector2 p2MeshVec)
    {
        linePoints[lineTypeIdx, linePointsLength[lineTypeIdx]] = p1;
        linePointMeshVectors[lineTypeIdx, linePointsLength[lineTypeIdx]] = p1MeshVec;
        linePointsLength[lineTypeIdx]++;

        linePoints[lineTypeIdx, linePointsLength[lineTypeIdx]] = p2;
        linePointMeshVectors[lineTypeIdx, linePointsLength[lineTypeIdx]] = p2MeshVec;
        linePointsLength[lineTypeIdx]++;
    }

    void UpdateMeshData()
    {
        for (int meshIndex = 0; meshIndex < NumberOfLineTypes; meshIndex++)
        {
            int nSegments = linePointsLength[meshIndex] / 2;
            Vector3[] vertices = new Vector3[nSegments * 4 * 2];
            Vector2[] uvs = new Vector2[nSegments * 4 * 2];
            int[] triangles = new int[nSegments * 2 * 3 * 2];

            // A 90 degree turn about Z maps a direction to its left normal; for example (1,0)
            // becomes (0,1).
            Quaternion rotationQuat = Quaternion.Euler(0, 0, 90);

            float halfLineThickness = GameThemeManager.Theme.lineWidth / 2;
            int vertIndex = 0;
            int triIndex = 0;
            int uvIndex = 0;

            for (int i = 0; i < (linePointsLength[meshIndex] - 1); i += 2)
            {
                Vector2 p1 = linePoints[meshIndex, i];
                Vector2 p2 = linePoints[meshIndex, i + 1];
                Vector2 p1MeshVec = linePointMeshVectors[meshIndex, i];
                Vector2 p2MeshVec = linePointMeshVectors[meshIndex, i + 1];

                Vector2 direction = (p2 - p1).normalized;
                Vector2 normalNoncorrected = (Vector2)(rotationQuat * direction).normalized;
                float lineLength = (p2 - p1).magnitude;
                // Dividing the half width by the dot product makes the offset along meshVec reach
                // exactly half the width measured along the normal. For example, with half width
                // 0.05 and a unit meshVec at 60 degrees to the normal, the dot is 0.5 and the
                // multiplier is 0.1. Past ±lineThickness, including a dot near zero, it falls back
                // to the plain normal at half width.
                float lineCenterNormalMultiplier1 = halfLineThickness / Vector2.Dot(normalNoncorrected, p1MeshVec);
                if (lineCenterNormalMultiplier1 > lineThickness || lineCenterNormalMultiplier1 < -lineThickness)
                {
                    lineCenterNormalMultiplier1 = halfLineThickness;
                    p1MeshVec = normalNoncorrected;
                }
                float lineCenterNormalMultiplier2 = halfLineThickness / Vector2.Dot(normalNoncorrected, p2MeshVec);
                if (lineCenterNormalMultiplier2 > lineThickness || lineCenterNormalMultiplier2 < -lineThickness)
                {
                    lineCenterNormalMultiplier2 = halfLineThickness;
                    p2MeshVec = normalNoncorrected;
                }

                // Two triangles, (0,1,2) and (2,3,0), cover the four corners written below.
                triangles[triIndex++] = vertIndex;
                triangles[triIndex++] = vertIndex + 1;
                triangles[triIndex++] = vertIndex + 2;

                triangles[triIndex++] = vertIndex + 2;
                triangles[triIndex++] = vertIndex + 3;
                triangles[triIndex++] = vertIndex;


                // Corners in order: p1 on the + side, p1 on the − side, p2 on the − side, p2 on
                // the + side.
                vertices[vertIndex++] = p1 + p1MeshVec * lineCenterNormalMultiplier1;
                vertices[vertIndex++] = p1 - p1MeshVec * lineCenterNormalMultiplier1;
                vertices[vertIndex++] = p2 - p2MeshVec * lineCenterNormalMultiplier2;
                vertices[vertIndex++] = p2 + p2MeshVec * lineCenterNormalMultiplier2;

                // U runs across the width from 0 to 1, and V runs along the length.
                uvs[uvIndex++] = new Vector2(0, 0);
                uvs[uvIndex++] = new Vector2(1, 0);
                uvs[uvIndex++] = new Vector2(1, lineLength * WorldToUVMultiplier);
                uvs[uvIndex++] = new Vector2(0, lineLength * WorldToUVMultiplier);
            }

            // Clearing first keeps the old triangle indices from pointing past a shorter new
            // vertex array.
            meshes[meshIndex].Clear();
            meshes[meshIndex].vertices = vertices;
            meshes[meshIndex].triangles = triangles;
            meshes[meshIndex].uv = uvs;
        }
    }

    /// <summary>
    /// Builds the meshes from this frame's requests, then resets every bucket; requests that arrive
    /// after this go into the next frame's mesh.
    /// </summary>
    private void LateUpdate()
    {

        UpdateMeshData();
        for (int i = 0; i < NumberOfLineTypes; i++)
        {
            linePointsLength[i] = 0;
        }
    }


    private void OnEnable()
    {
        GameThemeManager.EventThemeChange += OnThemeChanged;
    }

    private void OnDisable()
    {
        GameThemeManager.EventThemeChange -= OnThemeChanged;
    }

    private void OnThemeChanged()
    {
        UpdateMaterials();
    }
}
