/*
 * Blurs the camera image by passing it back and forth between the source and one temporary
 * texture. Pass 0 writes the source into the temporary texture, and pass 1 writes it back. On the
 * last iteration, pass 1 writes to the destination instead.
 */
using UnityEngine;

public class PostProcessingBlur : MonoBehaviour
{
    public Material blurMat;

    public int numberOfIterations = 1;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        var tempTexture = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);

        // With numberOfIterations at 0 the loop body never runs and destination is not written.
        for(int i = 0; i < numberOfIterations; i++)
        {
            Graphics.Blit(source, tempTexture, blurMat, 0);
            // The source is overwritten by the next blit, so its old contents are not needed.
            source.DiscardContents();
            if(i == numberOfIterations - 1)
                Graphics.Blit(tempTexture, destination, blurMat, 1);
            else
            {
                Graphics.Blit(tempTexture, source, blurMat, 1);
                tempTexture.DiscardContents();
            }
        }
        RenderTexture.ReleaseTemporary(tempTexture);
    }
}
