#version 120
// Normal inspection: the model-space normal of each vertex becomes its colour.
uniform int uAssumeVerticalNormal;

varying vec3 vNormal;

void main()
{
    vNormal = (uAssumeVerticalNormal == 1) ? vec3(0.0, 0.0, 1.0) : gl_Normal;
    gl_Position = gl_ModelViewProjectionMatrix * gl_Vertex;
}
