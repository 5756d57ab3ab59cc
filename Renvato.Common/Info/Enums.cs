/*
 * Two option enums numbered from one, so no member equals zero.
 */
namespace Renvato.Common.Info {
    public enum UiChoice {
        All = 1,
        NoUI,
        NoBad,
        NoGood
    }
    public enum UnionChoice {
        File = 1,
        Catalog,
        Blob,
        Signer,
        Cert
    }
}
