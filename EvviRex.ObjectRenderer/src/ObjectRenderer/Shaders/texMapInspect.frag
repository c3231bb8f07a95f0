#version 120
// Texture mapping inspection: an 8 by 8 checker over the 0..1 texture square, red where the
// coordinates leave it (repeating textures). Unlit lines keep their diffuse colour.
uniform int uDoLightCalculations;
uniform vec4 uDiffuseColor;

varying vec2 vTexCoord;

void main()
{
    if (uDoLightCalculations == 0)
    {
        gl_FragColor = uDiffuseColor;
        return;
    }
    vec2 cell = floor(vTexCoord * 8.0);
    float checker = mod(cell.x + cell.y, 2.0);
    vec3 color = mix(vec3(0.25), vec3(1.0), checker);
    if (vTexCoord.x < 0.0 || vTexCoord.x > 1.0 || vTexCoord.y < 0.0 || vTexCoord.y > 1.0)
    {
        color *= vec3(1.0, 0.4, 0.4);
    }
    gl_FragColor = vec4(color, 1.0);
}
