#version 120
// Normal inspection: x, y and z of the unit normal map to red, green and blue (0.5 is zero).
// Lines drawn without lighting (grid, normals, boxes) keep their diffuse colour.
uniform int uDoLightCalculations;
uniform vec4 uDiffuseColor;

varying vec3 vNormal;

void main()
{
    if (uDoLightCalculations == 0)
    {
        gl_FragColor = uDiffuseColor;
        return;
    }
    gl_FragColor = vec4(normalize(vNormal) * 0.5 + 0.5, 1.0);
}
