namespace EinvoiceUI.Concepts
{
    /// <summary>A signer view that can ask for the signature on the last page of each document.</summary>
    internal interface IBatchSignerView
    {
        bool ShowSignatureOnLastPage { get; }
    }
}
