/*
 * Both static methods have empty bodies, so calls to them do nothing.
 */
using UnityEngine;

public class WindowHelper  {

  public static void GetUnityWindow ()
  {
  }

  public static void SetWindowVisibility(bool visible) {
  }
}
