#version 120
// Simple shader: diffuse colour or texture (unit 1) times the vertex light.
uniform int uBlendColorAndTexture;
uniform vec4 uDiffuseColor;
uniform int uHasDiffuseTexture;
uniform sampler2D uDiffuseTexture;
uniform int uNightMode;

varying float vLight;
varying vec2 vTexCoord;

void main()
{
    vec4 base = uDiffuseColor;
    if (uHasDiffuseTexture == 1)
    {
        vec4 texel = texture2D(uDiffuseTexture, vTexCoord);
        base = (uBlendColorAndTexture == 1) ? base * texel : texel;
    }
    float light = (uNightMode == 1) ? vLight * 0.15 : vLight;
    gl_FragColor = vec4(base.rgb * light, base.a);
}
