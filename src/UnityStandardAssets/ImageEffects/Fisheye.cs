/*
 * Fisheye image effect that plays once each time it is enabled. str rises toward 0.2, then falls
 * to zero, and the component then disables itself. Each rendered frame passes str to the shader,
 * scaled by the aspect ratio. Because the animation steps per frame, not per second, its length
 * depends on frame rate.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("Image Effects/Displacement/Fisheye")]
    public class Fisheye : PostEffectsBase
    {
        [Range(-1.5f, 1.5f)]
        public float strengthX = 0.05f;
        [Range(-1.5f, 1.5f)]
        public float strengthY = 0.05f;
        public float str;
        public bool start;
        public Shader fishEyeShader;
        private Material fisheyeMaterial = null;
        public override bool CheckResources()
        {
            CheckSupport(false);
            // The material is created or reused from the shader, and the component reports it is
            // being disabled when unsupported.
            fisheyeMaterial = CheckShaderAndCreateMaterial(fishEyeShader, fisheyeMaterial);
            if (!isSupported)
                ReportAutoDisable();
            return isSupported;
        }
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (CheckResources() == false)
            {
                // Without resources the image passes through unchanged.
                Graphics.Blit(source, destination);
                return;
            }
            float oneox = 0.15625f;// Resolution to aspect
            float ar = (source.width * 1.0f) / (source.height * 1.0f);
            // The X strength is scaled by the aspect ratio; 1920 by 1080 gives about 1.78.
            fisheyeMaterial.SetVector("intensity", new Vector4(strengthX * ar * oneox, strengthY * oneox, strengthX * ar * oneox, strengthY * oneox));
            Graphics.Blit(source, destination, fisheyeMaterial);
        }
        void OnEnable()
        {
            start = true;
        }
        void Update()
        {
            // str overrides both inspector sliders every frame.
            strengthX = str;
            strengthY = str;
            FishEff();
        }

        public void FishEff()
        {
            // Halving the gap from zero gives 0.1, 0.15, 0.175, 0.1875, then 0.19375, which passes
            // 0.19 on the fifth frame and ends the rise.
            if (str < 0.19f && start)
            {
                str = Mathf.Lerp(str, 0.2f, 0.5f);
            }
            else
            {
                str = Mathf.Lerp(str, 0, 0.5f);
            }
            if (str > 0.19f)
            {
                start = false;
            }
            if (!start)
            {
                // The falling values halve each frame, from 0.097 down to 0.006, which snaps to
                // zero.
                if (str < 0.01f)
                {
                    str = 0;
                    // OnEnable sets start again, so re-enabling replays the whole animation.
                    gameObject.GetComponent<Fisheye>().enabled = false;
                }
            }
        }
    }
}
