/*
 * Burns a UI image away with particles. SetupCells samples the sprite texture on a 64 by 64 grid
 * and marks each cell that has a visible texel nearby. It gives each cell a world position and a
 * direction pointing away from opaque neighbours, and finds the first and last rows that emit.
 * Burn(duration) emits one row per step while lowering fillAmount, Burn() emits every row at once,
 * and Reset restores the fill.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Pelnelin;

public class ImageBurner : MonoBehaviour
{
    struct Cell
    {
        public bool emit;
        public Vector2 worldPos;
        public Vector2 dir;
    }

    private static Cell[,] SetupCells(Image image, out int startY, out int endY)
    {
        startY = -1;
        endY = -1;
        // The whole texture is read, so the grid spans the full texture and not a sprite rect
        // inside it.
        Color[] colors = image.sprite.texture.GetPixels();
        int textureWidth = image.sprite.texture.width;
        int textureHeight = image.sprite.texture.height;
        int numberOfEmitters = 64;
        int emitResolution = 64;
        // Texels per grid cell, so a 256-wide texture gives 4.
        float pW = (float)textureWidth / (float)numberOfEmitters;
        float pH = (float)textureHeight / (float)emitResolution;

        // Half a cell, at least 1. For 256 texels this is 256/64/2 = 2, so each cell samples a 5
        // by 5 window.
        int widthStep = Mathf.Max(1, textureWidth / numberOfEmitters / 2);
        int heightStep = Mathf.Max(1, textureHeight / emitResolution / 2);

        var ret = new Cell[emitResolution, numberOfEmitters];
        var worldCorners = new Vector3[4];
        image.rectTransform.GetWorldCorners(worldCorners);

        Vector2 startPos = worldCorners[0];
        Vector2 endPos = worldCorners[2];

        // Corners of an overlay canvas are in screen pixels, so they are turned into world points
        // through the main camera.
        if (image.canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            startPos = Camera.main.ScreenToWorldPoint(worldCorners[0]);
            endPos = Camera.main.ScreenToWorldPoint(worldCorners[2]);
        }

        float wWidth = endPos.x - startPos.x;
        float wHeight = endPos.y - startPos.y;
        
        
        for (int y = 0; y < emitResolution; y++)
        {
            for (int x = 0; x < numberOfEmitters; x++)
            {
                bool emit = false;
                Vector2 offsets = Vector2.zero;

                for (int xOffset = -widthStep; xOffset <= widthStep; xOffset++)
                {
                    for (int yOffset = -heightStep; yOffset <= heightStep; yOffset++)
                    {
                        // Clamping makes windows at the edges sample the border texels again.
                        int ax = Mathf.Clamp((int)(x * pW + xOffset), 0, textureWidth - 1);
                        int ay = Mathf.Clamp((int)(y * pH + yOffset), 0, textureHeight - 1);

                        // The colour array is row by row, so the index is ay * textureWidth + ax.
                        Color col = colors[ay * textureWidth + ax];
                        if (col.a > 0)
                        {
                            emit = true;
                            // The summed offsets of opaque texels, negated and normalized, point
                            // away from the opaque mass. A fully opaque window sums to zero and
                            // gives a zero direction.
                            offsets += new Vector2(xOffset, yOffset);
                        }
                    }
                }

                float px = (float)x / (float)numberOfEmitters;
                float py = (float)y / (float)emitResolution;

                Vector2 worldPos = startPos + new Vector2(px * wWidth, py * wHeight);
                ret[y, x] = new Cell { emit = emit, worldPos = worldPos, dir = -offsets.normalized};

                // startY is the first row that emits and endY is one past the last, so trailing
                // empty rows fall outside [startY, endY). With no emitting cell both stay -1.
                if(startY == -1 && emit)
                {
                    startY = y;
                }

                if(startY != -1 && emit)
                {
                    endY = y + 1;
                }
            }
        }
        return ret;
    }

   
    public IEnumerator Burn(float duration)
    {
        var img = GetComponent<Image>();
        int startY;
        int endY;
        var cells = SetupCells(img, out startY, out endY);

        // A duration of 2 with rows 10 to 50 gives 40 steps of 0.05 seconds. With no emitting cell
        // the loop below is skipped and the fill drops straight to 0.
        float stepLength = duration / (endY - startY);
        

        for (int y = startY; y < endY; y++)
        {
            for(int x = 0; x < cells.GetLength(1); x++)
            {
                if (cells[y, x].emit)
                {
                    // Blending halfway toward up makes the particles rise.
                    Vector2 dir = Vector2.Lerp(cells[y, x].dir, Vector2.up, 0.5f);
                    ParticleController.Instance.EmitBurningParticles(cells[y, x].worldPos, dir, FireType.Normal, 1);
                }
            }

            // The fill starts at 1 on the first row. With 40 rows the last step shows 1 - 39/40 =
            // 0.025, and the line after the loop sets 0.
            img.fillAmount = 1 - (float)(y - startY) / (float)(endY - startY);
            yield return new WaitForSeconds(stepLength);
        }

        img.fillAmount = 0;
        yield return null;
    }

    public void Burn()
    {
        var img = GetComponent<Image>();
        int startY;
        int endY;
        var cells = SetupCells(img, out startY, out endY);

        for (int y = startY; y < endY; y++)
        {
            for (int x = 0; x < cells.GetLength(1); x++)
            {
                if (cells[y, x].emit)
                {
                    Vector2 dir = cells[y, x].dir;
                    // Uses the raw cell direction, without the upward blend of the timed Burn.
                    ParticleController.Instance.EmitBurningParticles(cells[y, x].worldPos, dir, FireType.Normal, 1);
                }
            }

        }
    }

    public void Reset()
    {
        var img = GetComponent<Image>();
        img.fillAmount = 1;
    }
}
