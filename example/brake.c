double brakePressure = 0.5;
int absActive;
