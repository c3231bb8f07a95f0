/*
 * Holds the settings every particle is built from: random ranges for lifetime, position, velocity,
 * scale and its rate, fade and drag, plus single values for colors, texture coordinates and
 * animation. An emitter passes one template, together with its random source and the scheduled
 * time, to each Particle it creates.
 */
using EvviRex.ObjectModel3D;

namespace EvviRex.ParticleEffects {
    public class ParticleTemplate {
        /// <summary>
        /// Every range starts from the parameterless constructor, so each one draws 0 until it is
        /// replaced. Numeric properties not set here stay at 0 or false.
        /// </summary>
        public ParticleTemplate() {
            Lifetime = new ParticlePropertyRange();
            PositionX = new ParticlePropertyRange();
            PositionY = new ParticlePropertyRange();
            PositionZ = new ParticlePropertyRange();
            VelocityX = new ParticlePropertyRange();
            VelocityY = new ParticlePropertyRange();
            VelocityZ = new ParticlePropertyRange();
            ScaleX = new ParticlePropertyRange();
            ScaleY = new ParticlePropertyRange();
            ScaleZ = new ParticlePropertyRange();
            ScaleRateX = new ParticlePropertyRange();
            ScaleRateY = new ParticlePropertyRange();
            ScaleRateZ = new ParticlePropertyRange();

            StartColor = new Color();
            EndColor = new Color();

            FadeIn = new ParticlePropertyRange();
            FadeOut = new ParticlePropertyRange();

            Drag = new ParticlePropertyRange();

            // Texture coordinates default to the corners (0, 0) and (1, 1).
            UV1 = new Vector3d(0, 0, 0);
            UV2 = new Vector3d(1, 1, 0);

            TempK = 107;
        }

        /// <summary>
        /// A range must be replaced as a whole with a new min/max object, since
        /// ParticlePropertyRange exposes no setters.
        /// </summary>
        public ParticlePropertyRange Lifetime { get; set; }
        public ParticlePropertyRange PositionX { get; set; }
        public ParticlePropertyRange PositionY { get; set; }
        public ParticlePropertyRange PositionZ { get; set; }
        public ParticlePropertyRange VelocityX { get; set; }
        public ParticlePropertyRange VelocityY { get; set; }
        public ParticlePropertyRange VelocityZ { get; set; }
        public ParticlePropertyRange ScaleX { get; set; }
        public ParticlePropertyRange ScaleY { get; set; }
        public ParticlePropertyRange ScaleZ { get; set; }
        public ParticlePropertyRange ScaleRateX { get; set; }
        public ParticlePropertyRange ScaleRateY { get; set; }
        public ParticlePropertyRange ScaleRateZ { get; set; }
        /// <summary>
        /// Scale goals have no range: each is one value shared by every particle built from this
        /// template.
        /// </summary>
        public double ScaleGoalX { get; set; }
        public double ScaleGoalY { get; set; }
        public double ScaleGoalZ { get; set; }
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public double StartColorRatio { get; set; }
        public double EndColorRatio { get; set; }
        public ParticlePropertyRange FadeIn { get; set; }
        public ParticlePropertyRange FadeOut { get; set; }
        public ParticlePropertyRange Drag { get; set; }
        public Vector3d UV1 { get; set; }
        public Vector3d UV2 { get; set; }
        public double TempK { get; set; }
        public double TempRate { get; set; }
        public double FPS { get; set; }
        public double TextureSize { get; set; }
        public double CellSize { get; set; }
        public int CellStart { get; set; }
        public int CellEnd { get; set; }
        public bool GroundNormal { get; set; }
    }
}
