/*
 * fendarex.c - stand-in for the native battery-model library (fendarex.dll / eabs.dll).
 *
 * The real library is not available. This file gives the program something to load
 * (Mono maps [DllImport("fendarex.dll")] to libfendarex.so next to the exe) with the same
 * three Cdecl entry points, and a small equivalent-circuit (OCV + series R) pack model.
 *
 * Build: gcc -shared -fPIC -O2 -Wall -o libfendarex.so fendarex.c -lm
 *
 * Layout follows the C# structs (TypeDef.cs, data_t in Battery_Simulator.DataTypes.cs) with default
 * sequential marshalling: every C# bool inside a struct, and the `init` argument, marshals as
 * a 4-byte Win32 BOOL (int); the return values of the two bool functions are marked I1, so
 * they are one-byte C bools here.
 *
 * Units as the C# side uses them: simulationTime ms, current A (positive = charging),
 * capacity mAh, resistance micro-ohm per cell/block, temperatures deg C, SOC fraction 0..1.
 * Results: [0] SOC 0..1, [1] pack voltage V, [2] temperature deg C, [3] resistance micro-ohm.
 *
 * The model state (SOC, temperature) is carried in data->init, which the caller passes by
 * ref and keeps between calls, so each device's data set is its own state.
 * The licence functions always refuse: this stand-in licenses nothing.
 */
#include <math.h>
#include <stdbool.h>
#include <stddef.h>

#if defined(_WIN32)
#define EXPORT __declspec(dllexport)
#else
#define EXPORT __attribute__((visibility("default")))
#endif

typedef struct { double soc; double temperature; } init_t;
typedef struct { double ambient_temperature; double current; } input_t;
typedef struct { int use; double value; } resistance_t;   /* C# bool -> 4-byte BOOL */
typedef struct { int use; double value; } capacity_t;
typedef struct { int battery_type; capacity_t capacity; resistance_t resistance; } battery_t;
typedef struct { battery_t battery_type; int series; int parallels; } pack_t;
typedef struct {
    int version;
    int simulationTime;          /* step length, ms */
    pack_t pack;
    init_t init;                 /* initial state; updated to the current state each step */
    input_t inputs;
} data_t;

_Static_assert(offsetof(data_t, pack) == 8, "pack offset");
_Static_assert(offsetof(data_t, init) == 56, "init offset");
_Static_assert(offsetof(data_t, inputs) == 72, "inputs offset");
_Static_assert(sizeof(data_t) == 88, "data_t size");

#define N_OCV 11
typedef struct {
    double ocv[N_OCV];           /* open-circuit voltage of one unit at SOC 0, 0.1, ..., 1 */
    double capacity_mah;         /* default capacity of one unit */
    double resistance_uohm;      /* default internal resistance of one unit */
    double heat_cap_per_ah;      /* thermal mass, J/K per Ah of unit capacity */
    double cooling_per_ah;       /* heat transfer to ambient, W/K per Ah */
} cell_t;

/* Ids as GlobalVar.BatterySimuBatteryType: 1 = LITHIUM_NMC, 2 = LEAD_AGM. */
static const cell_t CELLS[] = {
    [1] = { /* one lithium-ion NMC cell, 3.0..4.2 V, 40 Ah, 1 mOhm */
        { 3.00, 3.45, 3.55, 3.62, 3.67, 3.72, 3.79, 3.87, 3.96, 4.06, 4.20 },
        40000.0, 1000.0, 22.0, 0.0125 },
    [2] = { /* one 12 V lead-acid AGM block (6 cells of 1.95..2.15 V), 70 Ah, 3 mOhm;
               the C# cutoffs for this type (10.5..16 V) are per 12 V block */
        { 11.70, 11.82, 11.94, 12.06, 12.18, 12.30, 12.42, 12.54, 12.66, 12.78, 12.90 },
        70000.0, 3000.0, 250.0, 0.03 },
};
#define N_CELLS ((int)(sizeof CELLS / sizeof CELLS[0]))

static double ocv_at(const cell_t *c, double soc)
{
    double x = soc * (N_OCV - 1);
    int i = (int)floor(x);
    if (i < 0) return c->ocv[0];
    if (i >= N_OCV - 1) return c->ocv[N_OCV - 1];
    return c->ocv[i] + (c->ocv[i + 1] - c->ocv[i]) * (x - i);
}

static double clamp01(double v) { return v < 0.0 ? 0.0 : (v > 1.0 ? 1.0 : v); }

EXPORT bool battery_simulation_calculate(int init, data_t *data, double *results)
{
    if (!data || !results) return false;
    const pack_t *p = &data->pack;
    int type = p->battery_type.battery_type;
    if (type < 1 || type >= N_CELLS || p->series <= 0 || p->parallels <= 0) return false;
    if (data->simulationTime <= 0) return false;
    const cell_t *c = &CELLS[type];

    double cap_mah = p->battery_type.capacity.use ? p->battery_type.capacity.value : c->capacity_mah;
    double r_uohm = p->battery_type.resistance.use ? p->battery_type.resistance.value : c->resistance_uohm;
    if (!(cap_mah > 0.0) || !isfinite(cap_mah) || !(r_uohm >= 0.0) || !isfinite(r_uohm)) return false;
    double cap_ah = cap_mah / 1000.0, r_ohm = r_uohm * 1e-6;

    double soc = data->init.soc, temp = data->init.temperature;
    double i_unit = 0.0;
    if (!isfinite(soc) || !isfinite(temp)) return false;
    soc = clamp01(soc);

    if (!init) {
        double amb = data->inputs.ambient_temperature, dt = data->simulationTime / 1000.0;
        if (!isfinite(amb) || !isfinite(data->inputs.current)) return false;
        i_unit = data->inputs.current / p->parallels;           /* A through one branch */
        soc = clamp01(soc + i_unit * dt / (3600.0 * cap_ah));     /* charge counting */
        /* lumped thermal mass per unit: C dT/dt = I^2 R - k (T - Tamb), solved exactly */
        double heat_cap = c->heat_cap_per_ah * cap_ah, k = c->cooling_per_ah * cap_ah;
        double t_inf = amb + i_unit * i_unit * r_ohm / k;
        temp = t_inf + (temp - t_inf) * exp(-dt * k / heat_cap);
    }
    data->init.soc = soc;
    data->init.temperature = temp;

    results[0] = soc;
    results[1] = p->series * (ocv_at(c, soc) + i_unit * r_ohm);
    results[2] = temp;
    results[3] = r_uohm;
    return true;
}

/* Licence check: the stand-in has no licence and always refuses. */
EXPORT bool battery_simulation_dongle(void)
{
    return false;
}

/* Licensed cell types: 0 would mean "all types" to the caller, 1/2 one type each;
   255 (BatterySimuBatteryType.NO_DONGLE) means none, which is the answer here. */
EXPORT int battery_available_types(void)
{
    return 255;
}
