/*
 * Delegate type for a parameterless callback that returns a NitroDomainManager.
 */
using Nitro;

public delegate NitroDomainManager GetSecurityDomain();
