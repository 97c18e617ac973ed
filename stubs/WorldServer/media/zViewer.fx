// Plain effect file for the world server stand-in: textured, lit by one directional light.
float4x4 g_mWorldViewProjection;
float4x4 g_mWorld;
float3 g_LightDir = float3(0.5f, -1.0f, 0.5f);
float4 g_MaterialDiffuseColor = float4(1, 1, 1, 1);
texture g_MeshTexture;
sampler MeshTextureSampler = sampler_state { Texture = <g_MeshTexture>; MinFilter = Linear; MagFilter = Linear; MipFilter = Linear; };

struct VS_OUTPUT { float4 Position : POSITION; float4 Diffuse : COLOR0; float2 TextureUV : TEXCOORD0; };

VS_OUTPUT RenderSceneVS(float4 vPos : POSITION, float3 vNormal : NORMAL, float2 vTexCoord0 : TEXCOORD0)
{
	VS_OUTPUT o;
	o.Position = mul(vPos, g_mWorldViewProjection);
	float3 n = normalize(mul(vNormal, (float3x3)g_mWorld));
	o.Diffuse = g_MaterialDiffuseColor * (0.3f + 0.7f * max(0, dot(n, -normalize(g_LightDir))));
	o.TextureUV = vTexCoord0;
	return o;
}

float4 RenderScenePS(VS_OUTPUT i) : COLOR0 { return tex2D(MeshTextureSampler, i.TextureUV) * i.Diffuse; }

technique RenderScene
{
	pass P0 { VertexShader = compile vs_2_0 RenderSceneVS(); PixelShader = compile ps_2_0 RenderScenePS(); }
}
