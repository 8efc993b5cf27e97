interface IFloatSource
{
    float GetSourceValue();
    void SetSourceValue(float value);

    void __nbded00181a4489e02fe2616c(float value) { SetSourceValue(value); }
}
