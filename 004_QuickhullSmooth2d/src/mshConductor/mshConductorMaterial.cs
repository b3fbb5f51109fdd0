using System;

namespace mshConductor
{
    #region Мтериал
    /// <summary>Мтериал</summary>
    class MtlMaterial
    {
        /// <summary>Material name</summary>
        public string name;

        /// <summary>Surface Normals (ambient)</summary>
        public ValueType colorA;

        /// <summary>Diffuse</summary>
        public ValueType colorD;

        /// <summary>Specular</summary>
        public ValueType colorS;

        /// <summary>ambient color</summary>
        public string mapA;

        /// <summary>diffuse color</summary>
        public string mapD;

        /// <summary>Translucent color</summary>
        public string mapS;

        ///<summary> Dissolve - factor</summary>
        public double alfa = 1;

        ///<summary> Transmittance - factor</summary>
        public double alfaM = 1;  // d inv - GL_TRANSPARENCY_INDEX

        /// <summary>Specular hight light </summary>
        public double ns = 0.0;

        /// <summary>Illumination model GL_COLOR_INDEXES 1...10</summary>
        public short illum = 1;

    } // конец MtlMaterial
    #endregion
}
