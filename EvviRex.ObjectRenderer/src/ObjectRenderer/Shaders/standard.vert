#version 120
// Standard shader: positions, normals and texture coordinates from the client arrays or the
// immediate calls, matrices from the GL stack. Lighting is done per fragment in eye space.
uniform int uAssumeVerticalNormal;

varying vec3 vNormal;
varying vec3 vViewPosition;
varying vec2 vTexCoord;

void main()
{
    vec4 viewPosition = gl_ModelViewMatrix * gl_Vertex;
    vec3 normal = gl_Normal;
    if (uAssumeVerticalNormal == 1)
    {
        normal = vec3(0.0, 0.0, 1.0);
    }
    vNormal = gl_NormalMatrix * normal;
    vViewPosition = viewPosition.xyz;
    vTexCoord = gl_MultiTexCoord0.xy;
    gl_Position = gl_ProjectionMatrix * viewPosition;
}
