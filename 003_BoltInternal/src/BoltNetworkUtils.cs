/*
 * Chains two Action delegates: Delegate.Combine runs first and then second, and returns the other
 * one when either is null.
 */
using System;

public static class BoltNetworkUtils {
  public static Action Combine(this Action first, Action second) {
    return (Action)Delegate.Combine(first, second);
  }
}
