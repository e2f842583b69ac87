/*
 * Contract with a single parameterless zap method for implementing types.
 */
using UnityEngine;

public interface IEletric {

	void zap();
}
