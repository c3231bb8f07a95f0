#version 120
// Simple shader, used when the standard one does not compile: per vertex diffuse light only.
uniform int uDoLightCalculations;
uniform vec3 uLightDirectionEC;

varying float vLight;
varying vec2 vTexCoord;

void main()
{
    vLight = 1.0;
    if (uDoLightCalculations == 1)
    {
        vec3 n = normalize(gl_NormalMatrix * gl_Normal);
        vLight = 0.35 + 0.65 * max(dot(n, normalize(uLightDirectionEC)), 0.0);
    }
    vTexCoord = gl_MultiTexCoord0.xy;
    gl_Position = gl_ModelViewProjectionMatrix * gl_Vertex;
}
