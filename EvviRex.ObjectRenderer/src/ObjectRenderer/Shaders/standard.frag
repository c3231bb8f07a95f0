#version 120
// Standard shader: diffuse colour or texture, detail, bump, specular, environment, emissive and
// fresnel maps, each switched on by its uHas... flag. Texture units: bump 0, diffuse 1, detail 2,
// specular 3, environment cube 4, emissive 5, fresnel 6.
uniform int uDoLightCalculations;
uniform int uBlendColorAndTexture;
uniform vec3 uLightDirectionEC;

uniform vec4 uAmbientColor;
uniform vec4 uDiffuseColor;
uniform vec4 uSpecularColor;
uniform float uSpecularPower;

uniform int uHasDiffuseTexture;
uniform sampler2D uDiffuseTexture;

uniform int uHasDetailTexture;
uniform sampler2D uDetailTexture;
uniform float uDetailTextureScale;

uniform int uHasBumpTexture;
uniform sampler2D uBumpTexture;
uniform float uBumpTextureScale;

uniform int uHasSpecularTexture;
uniform sampler2D uSpecularTexture;
uniform float uSpecularMapPowerScale;

uniform int uHasEnvTexture;
uniform samplerCube uEnvTexture;
uniform float uReflectionScale;
uniform int uBlendEnvironmentBySpecularAlpha;
uniform int uBlendEnvironmentByInverseBaseAlpha;

uniform int uHasEmissiveTexture;
uniform sampler2D uEmissiveTexture;
uniform int uEmissiveMode;
uniform int uNightMode;

uniform int uHasFresnelTexture;
uniform sampler2D uFresnelTexture;
uniform int uFresnelDiffuse;
uniform int uFresnelSpecular;
uniform int uFresnelReflection;

uniform int uDoubleSided;
uniform int uBlendDiffuseByBaseAlpha;
uniform int uBlendDiffuseByInverseSpecularAlpha;

varying vec3 vNormal;
varying vec3 vViewPosition;
varying vec2 vTexCoord;

void main()
{
    vec4 base = uDiffuseColor;
    if (uHasDiffuseTexture == 1)
    {
        vec4 texel = texture2D(uDiffuseTexture, vTexCoord);
        base = (uBlendColorAndTexture == 1) ? base * texel : texel;
    }
    if (uHasDetailTexture == 1)
    {
        base.rgb *= 2.0 * texture2D(uDetailTexture, vTexCoord * uDetailTextureScale).rgb;
    }

    if (uDoLightCalculations == 0)
    {
        gl_FragColor = base;
        return;
    }

    vec3 n = normalize(vNormal);
    if (uDoubleSided == 1 && !gl_FrontFacing)
    {
        n = -n;
    }
    if (uHasBumpTexture == 1)
    {
        vec3 bump = texture2D(uBumpTexture, vTexCoord * uBumpTextureScale).rgb * 2.0 - 1.0;
        n = normalize(n + vec3(bump.xy, 0.0));
    }
    vec3 l = normalize(uLightDirectionEC);
    vec3 v = normalize(-vViewPosition);

    float fresnel = 1.0;
    if (uHasFresnelTexture == 1)
    {
        fresnel = texture2D(uFresnelTexture, vec2(1.0 - max(dot(n, v), 0.0), 0.5)).r;
    }

    vec4 specularColor = uSpecularColor;
    float specularPower = uSpecularPower;
    if (uHasSpecularTexture == 1)
    {
        specularColor = texture2D(uSpecularTexture, vTexCoord);
        specularPower = uSpecularPower * uSpecularMapPowerScale * specularColor.a;
    }

    float diffuse = max(dot(n, l), 0.0);
    if (uFresnelDiffuse == 1)
    {
        diffuse *= fresnel;
    }
    vec3 ambient = (uHasDiffuseTexture == 1) ? base.rgb : uAmbientColor.rgb;
    vec3 color = ambient * 0.35 + base.rgb * 0.65 * diffuse;
    if (uBlendDiffuseByBaseAlpha == 1)
    {
        color *= base.a;
    }
    if (uBlendDiffuseByInverseSpecularAlpha == 1)
    {
        color *= 1.0 - specularColor.a;
    }

    if (diffuse > 0.0 && specularPower > 0.0)
    {
        float specular = pow(max(dot(reflect(-l, n), v), 0.0), specularPower);
        if (uFresnelSpecular == 1)
        {
            specular *= fresnel;
        }
        color += specularColor.rgb * specular;
    }

    if (uHasEnvTexture == 1)
    {
        float amount = uReflectionScale;
        if (uBlendEnvironmentBySpecularAlpha == 1)
        {
            amount *= specularColor.a;
        }
        if (uBlendEnvironmentByInverseBaseAlpha == 1)
        {
            amount *= 1.0 - base.a;
        }
        if (uFresnelReflection == 1)
        {
            amount *= fresnel;
        }
        vec3 environment = textureCube(uEnvTexture, reflect(-v, n)).rgb;
        color = mix(color, environment, clamp(amount, 0.0, 1.0));
    }

    if (uNightMode == 1)
    {
        color *= 0.15;
    }

    if (uHasEmissiveTexture == 1)
    {
        vec4 emissive = texture2D(uEmissiveTexture, vTexCoord);
        // Material.EEmissiveMode: 0/1 additive, 2/3 additive at night only, 4/5 blend, 6/7 multiply blend.
        if (uEmissiveMode <= 1 || (uEmissiveMode <= 3 && uNightMode == 1))
        {
            color += emissive.rgb;
        }
        else if (uEmissiveMode == 4 || uEmissiveMode == 5)
        {
            color = mix(color, emissive.rgb, emissive.a);
        }
        else if (uEmissiveMode >= 6)
        {
            color += base.rgb * emissive.rgb;
        }
    }

    gl_FragColor = vec4(clamp(color, 0.0, 1.0), base.a);
}
