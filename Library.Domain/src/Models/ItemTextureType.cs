namespace Library.Domain.Models
{
    /// <summary>
    /// Типы текстурных карт для материалов — указывают назначение каждой текстурной карты в материале.
    /// </summary>
    public enum ItemTextureType
    {
        /// <summary>
        /// Zero is the default, so an unset map role reads as Unknown.
        /// </summary>
        Unknown = 0,
        Color = 1,
        /// <summary>
        /// Glossiness and Roughness are kept apart, and RefractionGlossiness is its own role.
        /// </summary>
        Glossiness = 2,
        Roughness = 3,
        RefractionGlossiness = 4,
        Metalness = 5,
        Reflection = 6,
        Refraction = 7,
        Opacity = 8,
        Bump = 9,
        Normalmap = 10,
        Displacement = 11,
        SelfIllumination = 12,
        Translucency = 13,
        AmbientOcclusion = 14,
    }
}
